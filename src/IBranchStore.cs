/*
 * Finds a branch configuration either by its name or by its id.
 */
using System;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IBranchStore
    {
        Task<BranchConfiguration> FindAsync(string name);

        Task<BranchConfiguration> FindAsync(Guid id);
    }
}
