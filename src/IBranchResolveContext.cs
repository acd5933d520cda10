/*
 * Context shared by contributors: a service provider, the id or name found, and a handled flag.
 */
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IBranchResolveContext : IServiceProviderAccessor
    {
        string BranchIdOrName { get; set; }

        bool Handled { get; set; }
    }
}
