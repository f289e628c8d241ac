/*
 * Boots the Xamarin.Forms application. The constructor registers Akavache under an application
 * name, builds a Ninject kernel from the common module plus any modules passed in, loads the XAML
 * and sets the shell as the main page. On start it begins App Center analytics and crash
 * reporting. It then resolves four data services from the kernel, calling Prime and then Refresh
 * on each.
 */
using Lormenix.VolumeCalculator.Configuration;
using Lormenix.VolumeCalculator.IoC;
using Lormenix.VolumeCalculator.Services.DataServices;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Ninject;
using Ninject.Modules;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Lormenix.VolumeCalculator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public IKernel Kernel { get; set; }

        public App(params INinjectModule[] modules)
        {
            Akavache.Registrations.Start("Lormenix.VolumeCalculator");

            Kernel = new StandardKernel(new CommonModule());
            // The caller's modules load after the common module; with no arguments only the common
            // bindings exist.
            Kernel.Load(modules);

            InitializeComponent();

            MainPage = new AppShell();
        }

        protected override void OnStart()
        {
            AppCenter.Start(AppSettingsManager.Settings["AppCenterSecret"], typeof(Analytics), typeof(Crashes));

            var countries = Kernel.Get<ICountriesDataService>();
            // Each service is primed before it is refreshed, and the four services are handled one
            // after another.
            countries.Prime();
            countries.Refresh();

            var approvals = Kernel.Get<IApprovalsDataService>();
            approvals.Prime();
            approvals.Refresh();

            var products = Kernel.Get<IProductsDataService>();
            products.Prime();
            products.Refresh();

            var productDescriptions = Kernel.Get<IProductDescriptionsDataService>();
            productDescriptions.Prime();
            productDescriptions.Refresh();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
