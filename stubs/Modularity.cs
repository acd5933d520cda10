// A stand-in for the Galralin framework, not the framework's code: modules, their configuration, and the
// host's part of loading them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixtetor.Galralin.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ixtetor.Galralin.Modularity
{
    /// <summary>
    /// Base class of a module; the host calls ConfigureServices once.
    /// </summary>
    public abstract class GalralinModule
    {
        internal ServiceConfigurationContext ServiceConfigurationContext { get; set; }

        public virtual void ConfigureServices(ServiceConfigurationContext context)
        {
        }

        protected void Configure<TOptions>(IConfiguration configuration)
            where TOptions : class
        {
            ServiceConfigurationContext.Services.Configure<TOptions>(configuration);
        }
    }

    /// <summary>
    /// Names the modules that must be loaded before this one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DependsOnAttribute : Attribute
    {
        public Type[] DependedTypes { get; }

        public DependsOnAttribute(params Type[] dependedTypes)
        {
            DependedTypes = dependedTypes ?? new Type[0];
        }
    }

    /// <summary>
    /// What a module gets to configure its services.
    /// </summary>
    public class ServiceConfigurationContext
    {
        public IServiceCollection Services { get; }

        public ServiceConfigurationContext(IServiceCollection services)
        {
            Services = Check.NotNull(services, nameof(services));
        }
    }

    /// <summary>
    /// Reads what the host registered in the service collection.
    /// </summary>
    public static class GalralinServiceCollectionExtensions
    {
        public static IConfiguration GetConfiguration(this IServiceCollection services)
        {
            var configuration = services
                .LastOrDefault(d => d.ServiceType == typeof(IConfiguration))?.ImplementationInstance as IConfiguration;
            if (configuration == null)
            {
                throw new GalralinException("The host has registered no IConfiguration instance in the service collection.");
            }

            return configuration;
        }
    }

    /// <summary>
    /// The host's part of loading a module into a service collection that holds the host's IConfiguration.
    /// </summary>
    public static class GalralinModuleLoader
    {
        /// <summary>
        /// Loads the [DependsOn] modules first and each module once: registers the classes of its assembly
        /// marked ITransientDependency or ISingletonDependency, then calls its ConfigureServices.
        /// </summary>
        public static IServiceCollection AddGalralinModule(this IServiceCollection services, Type moduleType)
        {
            Check.NotNull(services, nameof(services));
            Check.NotNull(moduleType, nameof(moduleType));

            services.AddOptions();
            LoadModule(services, moduleType, new HashSet<Type>(), new HashSet<Assembly>());
            return services;
        }

        private static void LoadModule(
            IServiceCollection services,
            Type moduleType,
            HashSet<Type> loadedModules,
            HashSet<Assembly> registeredAssemblies)
        {
            if (!loadedModules.Add(moduleType))
            {
                return;
            }

            foreach (var dependsOn in moduleType.GetCustomAttributes<DependsOnAttribute>())
            {
                foreach (var dependedType in dependsOn.DependedTypes)
                {
                    LoadModule(services, dependedType, loadedModules, registeredAssemblies);
                }
            }

            if (registeredAssemblies.Add(moduleType.Assembly))
            {
                RegisterAssembly(services, moduleType.Assembly);
            }

            var module = (GalralinModule)Activator.CreateInstance(moduleType);
            module.ServiceConfigurationContext = new ServiceConfigurationContext(services);
            module.ConfigureServices(module.ServiceConfigurationContext);
        }

        private static void RegisterAssembly(IServiceCollection services, Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition))
            {
                ServiceLifetime lifetime;
                if (typeof(ISingletonDependency).IsAssignableFrom(type))
                {
                    lifetime = ServiceLifetime.Singleton;
                }
                else if (typeof(ITransientDependency).IsAssignableFrom(type))
                {
                    lifetime = ServiceLifetime.Transient;
                }
                else
                {
                    continue;
                }

                var tryRegister = type.GetCustomAttribute<DependencyAttribute>()?.TryRegister == true;
                var serviceTypes = type.GetInterfaces()
                    .Where(i => i != typeof(ITransientDependency) && i != typeof(ISingletonDependency))
                    .Prepend(type);

                foreach (var serviceType in serviceTypes)
                {
                    var descriptor = ServiceDescriptor.Describe(serviceType, type, lifetime);
                    if (tryRegister)
                    {
                        services.TryAdd(descriptor);
                    }
                    else
                    {
                        services.Add(descriptor);
                    }
                }
            }
        }
    }
}
