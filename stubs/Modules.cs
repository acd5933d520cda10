// A stand-in for the Galralin framework, not the framework's code: the modules that the multi-branches module depends on.
using Ixtetor.Galralin.Modularity;

namespace Ixtetor.Galralin.Data
{
    /// <summary>
    /// The data module.
    /// </summary>
    public class GalralinDataModule : GalralinModule
    {
    }
}

namespace Ixtetor.Galralin.Security
{
    /// <summary>
    /// The security module.
    /// </summary>
    public class GalralinSecurityModule : GalralinModule
    {
    }
}

namespace Ixtetor.Galralin.EventBus.Abstractions
{
    /// <summary>
    /// The event bus abstractions module.
    /// </summary>
    public class GalralinEventBusAbstractionsModule : GalralinModule
    {
    }
}
