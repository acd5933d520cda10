/*
 * Answers whether a user is granted a branch, identified either by id or by name.
 */
using System;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IUserBranchChecker
    {
        Task<bool> IsGrantedAsync(Guid userId, Guid branchId);

        Task<bool> IsGrantedAsync(Guid userId, string branchName);
    }
}
