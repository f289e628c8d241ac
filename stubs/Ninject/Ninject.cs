// Stand-in for Ninject (not served by NuGet here): the kernel, modules and binding syntax that
// the app's CommonModule and App use, handed on to Microsoft.Extensions.DependencyInjection.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Ninject.Modules;

namespace Ninject
{
    public interface IKernel : IServiceProvider
    {
        void Load(params INinjectModule[] modules);
        void AddBinding(Modules.Binding binding);
    }

    public class StandardKernel : IKernel
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private ServiceProvider _provider;

        public StandardKernel(params INinjectModule[] modules)
        {
            Load(modules);
        }

        public void Load(params INinjectModule[] modules)
        {
            foreach (var module in modules) module.OnLoad(this);
        }

        public void AddBinding(Binding binding)
        {
            _bindings.Add(binding);
            // Dropping the provider also drops every singleton it built, so a resolve after a new
            // binding makes new instances; Ninject keeps a kernel's singletons for the kernel's
            // life.
            _provider = null;
        }

        public object GetService(Type serviceType)
        {
            if (_provider == null)
            {
                var services = new ServiceCollection();
                foreach (var b in _bindings)
                {
                    // When one service is bound twice, the last binding wins in this stub, unlike
                    // Ninject, which throws on Get because more than one binding matches.
                    if (b.Constant != null) services.AddSingleton(b.Service, b.Constant);
                    else if (b.Singleton) services.AddSingleton(b.Service, b.Implementation);
                    else services.AddTransient(b.Service, b.Implementation);
                }
                _provider = services.BuildServiceProvider();
            }

            // As in Ninject, an unbound concrete class is built from its constructor's bound services.
            return _provider.GetService(serviceType) ?? ActivatorUtilities.CreateInstance(_provider, serviceType);
        }
    }

    public static class ResolutionExtensions
    {
        public static T Get<T>(this IKernel kernel) => (T)kernel.GetService(typeof(T));
    }
}

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void OnLoad(IKernel kernel);
    }

    public abstract class NinjectModule : INinjectModule
    {
        public IKernel Kernel { get; private set; }

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        public abstract void Load();

        public Binding<T> Bind<T>()
        {
            var binding = new Binding<T>();
            Kernel.AddBinding(binding);
            return binding;
        }
    }

    public class Binding
    {
        public Type Service { get; protected set; }
        public Type Implementation { get; protected set; }
        public object Constant { get; protected set; }
        public bool Singleton { get; protected set; }
    }

    public class Binding<T> : Binding
    {
        public Binding()
        {
            Service = Implementation = typeof(T);
        }

        public Binding<T> To<TImplementation>() where TImplementation : T
        {
            Implementation = typeof(TImplementation);
            return this;
        }

        public void ToConstant(T value) => Constant = value;

        public void InSingletonScope() => Singleton = true;
    }
}
