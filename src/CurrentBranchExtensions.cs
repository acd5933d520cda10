/*
 * Helpers over ICurrentBranch: GetId demands a branch id, and GetMultiBranchesSide classifies the
 * current scope.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    public static class CurrentBranchExtensions
    {
        public static Guid GetId(this ICurrentBranch currentBranch)
        {
            Check.NotNull(currentBranch, nameof(currentBranch));

            // With no branch set, GetId throws GalralinException rather than returning an empty
            // Guid.
            if (!currentBranch.Id.HasValue)
            {
                throw new GalralinException("Current Branch Id is not available!");
            }

            return currentBranch.Id.Value;
        }

        /// <summary>
        /// Returns Host when Id is null and Branch otherwise; Both is never returned.
        /// </summary>
        public static MultiBranchesSides GetMultiBranchesSide(this ICurrentBranch currentBranch)
        {
            if (!currentBranch.Id.HasValue)
            {
                return MultiBranchesSides.Host;
            }

            return MultiBranchesSides.Branch;
        }
    }
}
