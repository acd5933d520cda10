/*
 * Reads and writes the branch and default branch claims on identities and principals. The Add
 * methods write a Guid's text form and do nothing for null. The Find methods parse that text back,
 * falling from the branch claim to the default branch claim when the first is missing or blank.
 * GetMultiBranchesSide builds on FindBranchId to tell host from branch.
 */
using System;
using System.Linq;
using System.Security.Claims;
using Ixtetor.Galralin;
using Ixtetor.Galralin.MultiBranches;
using Ixtetor.Galralin.Security.Claims;

namespace System.Security.Principal
{
    public static class GalralinMultiBranchesClaimsIdentityExtensions
    {
        /// <summary>
        /// A null id leaves the identity unchanged and does not remove an existing branch claim.
        /// The id is written in Guid's default hyphenated form, e.g.
        /// "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
        /// </summary>
        public static ClaimsIdentity AddBranchId(this ClaimsIdentity claimsIdentity, Guid? branchId)
        {
            if (branchId != null)
            {
                return claimsIdentity.AddOrReplace(new Claim(GalralinMultiBranchesClaimTypes.BranchId, branchId.ToString()));
            }

            return claimsIdentity;
        }

        /// <summary>
        /// Unlike AddBranchId, this goes through AddIfNotContains rather than AddOrReplace; a null
        /// id again returns the identity untouched.
        /// </summary>
        public static ClaimsIdentity AddBranchIdIfNotContains(this ClaimsIdentity claimsIdentity, Guid? branchId)
        {
            if (branchId != null)
            {
                return claimsIdentity.AddIfNotContains(new Claim(GalralinMultiBranchesClaimTypes.BranchId, branchId.ToString()));
            }

            return claimsIdentity;
        }
        
        /// <summary>
        /// Same as AddBranchId, but writes the default branch claim type.
        /// </summary>
        public static ClaimsIdentity AddDefaultBranchId(this ClaimsIdentity claimsIdentity, Guid? branchId)
        {
            if (branchId != null)
            {
                return claimsIdentity.AddOrReplace(new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, branchId.ToString()));
            }

            return claimsIdentity;
        }

        public static ClaimsIdentity AddDefaultBranchIdIfNotContains(this ClaimsIdentity claimsIdentity, Guid? branchId)
        {
            if (branchId != null)
            {
                return claimsIdentity.AddIfNotContains(new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, branchId.ToString()));
            }

            return claimsIdentity;
        }
        
        /// <summary>
        /// Only the first branch claim counts. A missing or blank value falls back to the default
        /// branch claim, but a value that fails to parse returns null without that fallback. For
        /// example, branch "abc" with a default set gives null, while branch "" gives the default.
        /// </summary>
        public static Guid? FindBranchId(this ClaimsPrincipal principal)
        {
            Check.NotNull(principal, nameof(principal));
            
            var value = principal.Claims?.FirstOrDefault(c => c.Type == GalralinMultiBranchesClaimTypes.BranchId);
            if (value == null || value.Value.IsNullOrWhiteSpace())
            {
                return principal.FindDefaultBranchId();
            }

            return (Guid.TryParse(value.Value, out var branchId)) ? branchId : default(Guid?);
        }

        /// <summary>
        /// An identity that is not a ClaimsIdentity has no claims to read, so value is null and the
        /// default branch lookup, which also finds nothing, yields null.
        /// </summary>
        public static Guid? FindBranchId(this IIdentity identity)
        {
            Check.NotNull(identity, nameof(identity));

            var value = (identity as ClaimsIdentity)?.Claims?.FirstOrDefault(c => c.Type == GalralinMultiBranchesClaimTypes.BranchId);
            if (value == null || value.Value.IsNullOrWhiteSpace())
            {
                return identity.FindDefaultBranchId();
            }

            return (Guid.TryParse(value.Value, out var branchId)) ? branchId : default(Guid?);
        }

        /// <summary>
        /// Unlike FindBranchId there is no further fallback: missing, blank or unparsable values
        /// all give null.
        /// </summary>
        public static Guid? FindDefaultBranchId(this ClaimsPrincipal principal)
        {
            Check.NotNull(principal, nameof(principal));

            var value = principal.Claims?.FirstOrDefault(c => c.Type == GalralinMultiBranchesClaimTypes.DefaultBranchId);
            if (value == null || value.Value.IsNullOrWhiteSpace())
            {
                return null;
            }

            return (Guid.TryParse(value.Value, out var branchId)) ? branchId : default(Guid?);
        }

        public static Guid? FindDefaultBranchId(this IIdentity identity)
        {
            Check.NotNull(identity, nameof(identity));

            var value = (identity as ClaimsIdentity)?.Claims?.FirstOrDefault(c => c.Type == GalralinMultiBranchesClaimTypes.DefaultBranchId);
            if (value == null || value.Value.IsNullOrWhiteSpace())
            {
                return null;
            }

            return (Guid.TryParse(value.Value, out var branchId)) ? branchId : default(Guid?);
        }

        /// <summary>
        /// Host when no usable branch or default branch id is found, Branch otherwise; Both is
        /// never returned.
        /// </summary>
        public static MultiBranchesSides GetMultiBranchesSide(this IIdentity identity)
        {
            var branchId = identity.FindBranchId();
            if (branchId == null)
            {
                return MultiBranchesSides.Host;
            }

            return MultiBranchesSides.Branch;
        }

        public static MultiBranchesSides GetMultiBranchesSide(this ClaimsPrincipal principal)
        {
            var branchId = principal.FindBranchId();
            if (branchId == null)
            {
                return MultiBranchesSides.Host;
            }

            return MultiBranchesSides.Branch;
        }
    }
}
