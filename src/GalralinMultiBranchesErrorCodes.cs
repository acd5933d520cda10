/*
 * Error code attached by UserBranchCheckerExtensions when a user has no grant for a branch.
 */
namespace Ixtetor.Galralin.MultiBranches
{
    public static class GalralinMultiBranchesErrorCodes
    {
        public const string GivenUserHasNotGrantedWithBranch = "Ixtetor.Authorization.Branch:010001";
    }
}
