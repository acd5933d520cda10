/*
 * Abstract base that leaves both the contributor's name and its resolve step to subclasses.
 */
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public abstract class BranchResolveContributorBase : IBranchResolveContributor
    {
        public abstract string Name { get; }

        public abstract Task ResolveAsync(IBranchResolveContext context);
    }
}
