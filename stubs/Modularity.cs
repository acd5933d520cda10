// A stand-in for the Galralin framework, not the framework's code: modules and their configuration.
using System;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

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
}
