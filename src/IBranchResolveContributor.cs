/*
 * One named step in branch resolution that may set the answer on the shared context.
 */
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IBranchResolveContributor
    {
        string Name { get; }

        Task ResolveAsync(IBranchResolveContext context);
    }
}
