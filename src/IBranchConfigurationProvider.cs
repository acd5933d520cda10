/*
 * Resolves and returns the current branch configuration, optionally saving the raw resolve result.
 */
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IBranchConfigurationProvider
    {
        Task<BranchConfiguration> GetAsync(bool saveResolveResult = false);
    }
}
