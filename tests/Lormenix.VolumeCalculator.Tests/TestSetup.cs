using System;
using System.IO;
using System.Runtime.CompilerServices;
using Lormenix.VolumeCalculator.IoC;
using Lormenix.VolumeCalculator.Services.DataServices;
using Ninject;
using Xunit;

// Xamarin.Forms and the stand-ins keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lormenix.VolumeCalculator.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// Preferences, the blob cache and the cache directory go to a new folder, not the user's.
        /// </summary>
        [ModuleInitializer]
        internal static void CleanDataFolder() => NewDataFolder();

        internal static string NewDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "lormenix-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return folder;
        }

        /// <summary>
        /// The app's services, primed from the bundled data as App.OnStart primes them.
        /// </summary>
        internal static IKernel PrimedKernel()
        {
            var kernel = new StandardKernel(new CommonModule());
            kernel.Get<ICountriesDataService>().Prime();
            kernel.Get<IApprovalsDataService>().Prime();
            kernel.Get<IProductsDataService>().Prime();
            kernel.Get<IProductDescriptionsDataService>().Prime();
            return kernel;
        }
    }
}
