/*
 * Claim type names for the branch and default branch; both are settable, so a change affects every
 * claim read and written afterward.
 */
namespace Ixtetor.Galralin.Security.Claims
{
    public static class GalralinMultiBranchesClaimTypes
    {
        public static string BranchId { get; set; } = "branchid";

        public static string DefaultBranchId { get; set; } = "defaultbranchid";
    }
}
