/*
 * Checks the module as loaded by TestHost: which implementations it registers and how the store
 * finds configured branches. It also covers the order and stopping point of the resolve
 * contributors. Further tests show how the configuration provider turns a resolved id or name into
 * a branch or a BusinessException, and how the user checker reacts to a denying implementation.
 * Tests that change a registration do so through TestHost's before and after hooks.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Ixtetor.Galralin.Authorization;
using Ixtetor.Galralin.MultiBranches.ConfigurationStore;
using Ixtetor.Galralin.Security.Claims;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace Ixtetor.Galralin.MultiBranches.Tests
{
    public class ModuleTests
    {
        /// <summary>
        /// Denies every user for every branch, to drive CheckAsync into its failure path.
        /// </summary>
        private class DenyingUserBranchChecker : IUserBranchChecker
        {
            public Task<bool> IsGrantedAsync(Guid userId, Guid branchId) => Task.FromResult(false);

            public Task<bool> IsGrantedAsync(Guid userId, string branchName) => Task.FromResult(false);
        }

        /// <summary>
        /// Keeps the last result written, so a test can see whether the provider saved it.
        /// </summary>
        private class RecordingResolveResultAccessor : IBranchResolveResultAccessor
        {
            public BranchResolveResult Result { get; set; }
        }

        [Fact]
        public void Loading_the_module_registers_its_classes_the_accessor_and_the_configured_branches()
        {
            using (var provider = TestHost.Load())
            {
                // The accessor is the shared AsyncLocalCurrentBranchAccessor.Instance, not a new
                // object per provider.
                Assert.Same(AsyncLocalCurrentBranchAccessor.Instance, provider.GetRequiredService<ICurrentBranchAccessor>());
                Assert.IsType<CurrentBranch>(provider.GetRequiredService<ICurrentBranch>());
                Assert.IsType<BranchResolver>(provider.GetRequiredService<IBranchResolver>());
                Assert.IsType<BranchConfigurationProvider>(provider.GetRequiredService<IBranchConfigurationProvider>());
                Assert.IsType<NullBranchResolveResultAccessor>(provider.GetRequiredService<IBranchResolveResultAccessor>());
                Assert.IsType<DefaultBranchStore>(provider.GetRequiredService<IBranchStore>());
                Assert.IsType<DefaultUserBranchChecker>(provider.GetRequiredService<IUserBranchChecker>());
                // The options list follows the configuration indexes 0, 1 and 2.
                Assert.Equal(
                    new[] { "North", "South", "Closed" },
                    provider.GetRequiredService<IOptions<GalralinDefaultBranchStoreOptions>>().Value.Branches.Select(b => b.Name));
            }
        }

        [Fact]
        public async Task Store_finds_a_branch_by_id_or_exact_name_and_it_is_active_unless_set_false()
        {
            using (var provider = TestHost.Load())
            {
                var store = provider.GetRequiredService<IBranchStore>();

                var north = await store.FindAsync(TestHost.NorthId);
                Assert.Equal("North", north.Name);
                // North's configuration has no IsActive key, yet it is active.
                Assert.True(north.IsActive);
                Assert.Equal(TestHost.SouthId, (await store.FindAsync("South")).Id);
                Assert.False((await store.FindAsync("Closed")).IsActive);
                // Name lookup is case-sensitive, so the lower-case name finds nothing.
                Assert.Null(await store.FindAsync("north"));
                Assert.Null(await store.FindAsync(Guid.NewGuid()));
            }
        }

        [Theory]
        [InlineData(true, "North", "South", "North", "CurrentUser")]
        [InlineData(true, null, "South", "South", "CurrentUser")]
        [InlineData(true, null, null, null, "CurrentUser")]
        [InlineData(false, "North", null, "FromAction", "CurrentUser,Action")]
        public async Task Resolver_runs_the_contributors_in_order_until_one_resolves(
            bool authenticated, string branchClaim, string defaultBranchClaim, string expected, string applied)
        {
            // Claims whose parameter is null are left out entirely, so null means the claim is
            // absent rather than empty.
            var claims = new[]
                {
                    new Claim(GalralinMultiBranchesClaimTypes.BranchId, branchClaim ?? ""),
                    new Claim(GalralinMultiBranchesClaimTypes.DefaultBranchId, defaultBranchClaim ?? "")
                }
                .Where(c => c.Value != "")
                .ToArray();
            // The returned handle is not disposed, so the principal stays set for the rest of this
            // test's flow.
            TestHost.SignIn(claims, authenticated);

            // This is configured after the module is loaded, so the action contributor comes after
            // CurrentUser, as the applied list shows.
            using (var provider = TestHost.Load(after: services => services.Configure<GalralinBranchResolveOptions>(options =>
                options.BranchResolvers.Add(new ActionBranchResolveContributor(context => context.BranchIdOrName = "FromAction")))))
            {
                var result = await provider.GetRequiredService<IBranchResolver>().ResolveBranchIdOrNameAsync();

                // Tracing the rows: an authenticated user's branch claim wins over the default,
                // and without it the default is used. With neither claim, the result is null and
                // only CurrentUser is applied, so the action contributor does not run. An
                // unauthenticated user's claims are ignored, and the action gives FromAction.
                Assert.Equal(expected, result.BranchIdOrName);
                Assert.Equal(applied, string.Join(",", result.AppliedResolvers));
            }
        }

        [Fact]
        public async Task Provider_gives_the_branch_by_id_or_name_the_host_as_null_and_saves_the_result_on_request()
        {
            var recorder = new RecordingResolveResultAccessor();
            // Registered after the module, so this singleton is the one GetRequiredService
            // returns.
            using (var provider = TestHost.Load(after: services => services.AddSingleton<IBranchResolveResultAccessor>(recorder)))
            {
                var branchProvider = provider.GetRequiredService<IBranchConfigurationProvider>();

                // No branch claim has been signed in yet, and the provider reports that as null.
                Assert.Null(await branchProvider.GetAsync());

                TestHost.SignIn(new[] { new Claim(GalralinMultiBranchesClaimTypes.BranchId, TestHost.NorthId.ToString()) });
                Assert.Equal("North", (await branchProvider.GetAsync()).Name);
                // Without saveResolveResult, the recorder is left untouched.
                Assert.Null(recorder.Result);

                TestHost.SignIn(new[] { new Claim(GalralinMultiBranchesClaimTypes.BranchId, "South") });
                // The name South resolves to the branch's id, and this time the resolve result
                // reaches the recorder.
                Assert.Equal(TestHost.SouthId, (await branchProvider.GetAsync(saveResolveResult: true)).Id);
                Assert.Equal("South", recorder.Result.BranchIdOrName);
            }
        }

        /// <summary>
        /// The first row names no configured branch; the second names the branch configured with
        /// IsActive false.
        /// </summary>
        [Theory]
        [InlineData("Nowhere", "Ixtetor.GalralinIo.MultiBranches:010001")]
        [InlineData("Closed", "Ixtetor.GalralinIo.MultiBranches:010002")]
        public async Task Provider_rejects_an_unknown_or_inactive_branch(string branch, string code)
        {
            TestHost.SignIn(new[] { new Claim(GalralinMultiBranchesClaimTypes.BranchId, branch) });
            using (var provider = TestHost.Load())
            {
                var exception = await Assert.ThrowsAsync<BusinessException>(
                    () => provider.GetRequiredService<IBranchConfigurationProvider>().GetAsync());

                Assert.Equal(code, exception.Code);
            }
        }

        [Fact]
        public async Task Default_checker_grants_and_a_denying_checker_registered_before_the_module_throws()
        {
            var userId = Guid.NewGuid();
            using (var provider = TestHost.Load())
            {
                var checker = provider.GetRequiredService<IUserBranchChecker>();
                // The default checker grants this user by id and by name, so neither call throws.
                await checker.CheckAsync(userId, TestHost.NorthId);
                await checker.CheckAsync(userId, "North");
            }

            // Registered before the module loads, the denying checker stays the one resolved, even
            // though the module also provides DefaultUserBranchChecker.
            using (var provider = TestHost.Load(before: services => services.AddTransient<IUserBranchChecker, DenyingUserBranchChecker>()))
            {
                var checker = provider.GetRequiredService<IUserBranchChecker>();

                var byId = await Assert.ThrowsAsync<GalralinAuthorizationException>(() => checker.CheckAsync(userId, TestHost.NorthId));
                Assert.Equal("Ixtetor.Authorization.Branch:010001", byId.Code);
                // The exception carries the checked id or name in Data, under BranchId or
                // BranchName.
                Assert.Equal(TestHost.NorthId, byId.Data["BranchId"]);

                var byName = await Assert.ThrowsAsync<GalralinAuthorizationException>(() => checker.CheckAsync(userId, "North"));
                Assert.Equal("Ixtetor.Authorization.Branch:010001", byName.Code);
                Assert.Equal("North", byName.Data["BranchName"]);
            }
        }
    }
}
