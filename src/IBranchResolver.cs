/*
 * Runs branch resolution and reports the id or name found plus the contributors applied.
 */
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IBranchResolver
    {
        Task<BranchResolveResult> ResolveBranchIdOrNameAsync();
    }
}
