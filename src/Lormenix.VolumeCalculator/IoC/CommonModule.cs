/*
 * Ninject module tying each service interface to its implementation: the caches, the CSV
 * deserializer, the remote and data services, and the products, calculator, settings and fraction
 * services.
 */
using Akavache;
using Lormenix.VolumeCalculator.Services;
using Lormenix.VolumeCalculator.Services.Caching;
using Lormenix.VolumeCalculator.Services.DataServices;
using Ninject.Modules;

namespace Lormenix.VolumeCalculator.IoC
{
    /// <summary>
    /// Services are singletons, so the instances App.OnStart primes are the ones the screens use.
    /// </summary>
    public class CommonModule : NinjectModule
    {
        public override void Load()
        {
            // ToConstant hands out the existing LocalMachine cache itself, so Ninject creates
            // nothing here and needs no scope.
            Bind<IBlobCache>().ToConstant(BlobCache.LocalMachine);
            Bind<ICache>().To<CacheDirectoryCache>().InSingletonScope();
            // Every class that asks for IStreamDeserializer gets the CSV reader, so rebinding here
            // swaps the deserializer for all of them at once.
            Bind<IStreamDeserializer>().To<CSVStreamDeserializer>().InSingletonScope();
            Bind<IRemoteDataService>().To<RemoteDataService>().InSingletonScope();
            Bind<ICountriesDataService>().To<CountriesDataService>().InSingletonScope();
            Bind<IApprovalsDataService>().To<ApprovalsDataService>().InSingletonScope();
            Bind<IProductsDataService>().To<ProductsDataService>().InSingletonScope();
            Bind<IProductDescriptionsDataService>().To<ProductDescriptionsDataService>().InSingletonScope();
            Bind<IProductsService>().To<ProductsService>().InSingletonScope();
            Bind<ICalculatorService>().To<CalculatorService>().InSingletonScope();
            Bind<ISettingsService>().To<SettingsService>().InSingletonScope();
            Bind<IFractionalConverter>().To<FractionalConverter>().InSingletonScope();
        }
    }
}
