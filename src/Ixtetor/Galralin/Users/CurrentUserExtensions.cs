/*
 * Reads the current user's branch claims as raw strings.
 */
using Ixtetor.Galralin.Security.Claims;

namespace Ixtetor.Galralin.Users
{
    public static class CurrentUserExtensions
    {
        public static string FindBranchId(this ICurrentUser currentUser)
        {
            // Falls back to the default branch claim only when the branch claim is missing; a
            // present claim with an empty value is returned as it is.
            return currentUser.FindClaim(GalralinMultiBranchesClaimTypes.BranchId)?.Value ?? currentUser.FindDefaultBranchId();
        }

        public static string FindDefaultBranchId(this ICurrentUser currentUser)
        {
            return currentUser.FindClaim(GalralinMultiBranchesClaimTypes.DefaultBranchId)
                ?.Value;
        }
    }
}
