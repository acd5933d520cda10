// A stand-in for the Galralin framework, not the framework's code: its dependency injection markers.
using System;

namespace Ixtetor.Galralin.DependencyInjection
{
    /// <summary>
    /// Marks a class that the module loading registers as transient.
    /// </summary>
    public interface ITransientDependency
    {
    }

    /// <summary>
    /// Marks a class that the module loading registers as singleton.
    /// </summary>
    public interface ISingletonDependency
    {
    }

    /// <summary>
    /// With TryRegister, a registration of the same service made before is kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DependencyAttribute : Attribute
    {
        public bool TryRegister { get; set; }
    }

    /// <summary>
    /// Gives access to a service provider.
    /// </summary>
    public interface IServiceProviderAccessor
    {
        IServiceProvider ServiceProvider { get; }
    }
}
