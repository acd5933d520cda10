/*
 * Checks the branch claim helpers. The Add methods replace a claim, the IfNotContains methods keep
 * an existing one, and a null id leaves the claim as it was. The Find methods on identities and
 * principals parse the claims as Guids, while those on ICurrentUser give the raw strings. The
 * default branch claim stands in when the branch claim is blank or absent, but not when it is
 * unparsable.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Ixtetor.Galralin.Security.Claims;
using Ixtetor.Galralin.Users;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixtetor.Galralin.MultiBranches.Tests
{
    public class BranchClaimsTests
    {
        /// <summary>
        /// Collects every value of the claim type, so an assertion can show that exactly one claim
        /// of that type remains.
        /// </summary>
        private static string[] Values(ClaimsIdentity identity, string claimType)
        {
            return identity.FindAll(claimType).Select(c => c.Value).ToArray();
        }

        [Fact]
        public void Add_replaces_the_claim_and_IfNotContains_keeps_an_existing_one()
        {
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            var identity = new ClaimsIdentity();

            // The second id replaces the first, and the null call keeps the second rather than
            // removing it.
            identity.AddBranchId(first).AddBranchId(second).AddBranchId(null);
            identity.AddBranchIdIfNotContains(first);
            // The first call adds the default claim; the second finds it present and adds nothing.
            identity.AddDefaultBranchIdIfNotContains(first).AddDefaultBranchIdIfNotContains(second);
            identity.AddDefaultBranchId(null);

            Assert.Equal(new[] { second.ToString() }, Values(identity, GalralinMultiBranchesClaimTypes.BranchId));
            Assert.Equal(new[] { first.ToString() }, Values(identity, GalralinMultiBranchesClaimTypes.DefaultBranchId));

            // The plain Add replaces the default claim that IfNotContains kept.
            identity.AddDefaultBranchId(second);
            Assert.Equal(new[] { second.ToString() }, Values(identity, GalralinMultiBranchesClaimTypes.DefaultBranchId));
        }

        [Fact]
        public void Find_falls_back_to_the_default_for_a_blank_claim_and_gives_null_for_an_unparsable_one()
        {
            var defaultId = Guid.NewGuid();
            var blank = new ClaimsIdentity(new[]
            {
                new Claim(GalralinMultiBranchesClaimTypes.BranchId, " "),
                new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, defaultId.ToString())
            });
            var unparsable = new ClaimsIdentity(new[]
            {
                new Claim(GalralinMultiBranchesClaimTypes.BranchId, "not-a-guid"),
                new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, defaultId.ToString())
            });
            var none = new ClaimsIdentity(new[] { new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, "not-a-guid") });

            // The whitespace branch claim counts as blank, so the parsed default is returned and
            // the side is Branch.
            Assert.Equal(defaultId, blank.FindBranchId());
            Assert.Equal(defaultId, new ClaimsPrincipal(blank).FindBranchId());
            Assert.Equal(MultiBranchesSides.Branch, blank.GetMultiBranchesSide());
            Assert.Equal(MultiBranchesSides.Branch, new ClaimsPrincipal(blank).GetMultiBranchesSide());

            // A present but unparsable branch claim gives null without falling back to the valid
            // default.
            Assert.Null(unparsable.FindBranchId());
            Assert.Null(new ClaimsPrincipal(unparsable).FindBranchId());
            Assert.Equal(defaultId, new ClaimsPrincipal(unparsable).FindDefaultBranchId());

            Assert.Null(none.FindDefaultBranchId());
            // With no parsable branch or default id, the side is Host.
            Assert.Equal(MultiBranchesSides.Host, none.GetMultiBranchesSide());
            Assert.Equal(MultiBranchesSides.Host, new ClaimsPrincipal(none).GetMultiBranchesSide());
            // An identity with no branch claims at all also gives null.
            Assert.Null(new GenericIdentity("user").FindBranchId());
        }

        [Fact]
        public void Current_user_gives_the_raw_claim_values_and_the_default_when_the_branch_claim_is_absent()
        {
            using (var provider = TestHost.Load())
            {
                var currentUser = provider.GetRequiredService<ICurrentUser>();

                using (TestHost.SignIn(new[]
                {
                    new Claim(GalralinMultiBranchesClaimTypes.BranchId, "North"),
                    new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, "not-a-guid")
                }))
                {
                    // The ICurrentUser methods do no Guid parsing, so even non-Guid values come
                    // back unchanged.
                    Assert.Equal("North", currentUser.FindBranchId());
                    Assert.Equal("not-a-guid", currentUser.FindDefaultBranchId());
                }

                using (TestHost.SignIn(new[] { new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, "South") }))
                {
                    // With the branch claim absent, the default claim's value is returned.
                    Assert.Equal("South", currentUser.FindBranchId());
                }
            }
        }
    }
}
