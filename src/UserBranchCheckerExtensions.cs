/*
 * Turns the checker's boolean answer into an exception. Each CheckAsync awaits IsGrantedAsync and,
 * when access is denied, throws GalralinAuthorizationException with the shared branch error code.
 */
using System;
using System.Threading.Tasks;
using Ixtetor.Galralin.Authorization;

namespace Ixtetor.Galralin.MultiBranches
{
    public static class UserBranchCheckerExtensions
    {
        public static async Task CheckAsync(this IUserBranchChecker userBranchChecker, Guid userId, Guid branchId)
        {
            if (!await userBranchChecker.IsGrantedAsync(userId, branchId).ConfigureAwait(false))
            {
                // The branch id is attached as data under "BranchId" so handlers can tell which
                // branch was refused; the name overload uses "BranchName" instead.
                throw new GalralinAuthorizationException(null, GalralinMultiBranchesErrorCodes.GivenUserHasNotGrantedWithBranch, null)
                    .WithData("BranchId", branchId);
            }
        }

        public static async Task CheckAsync(this IUserBranchChecker userBranchChecker, Guid userId, string branchName)
        {
            if (!await userBranchChecker.IsGrantedAsync(userId, branchName).ConfigureAwait(false))
            {
                throw new GalralinAuthorizationException(null, GalralinMultiBranchesErrorCodes.GivenUserHasNotGrantedWithBranch, null)
                    .WithData("BranchName", branchName);
            }
        }
    }
}
