/*
 * Runs the module from the command line the way a host would. The JSON file named by the first
 * argument becomes the IConfiguration, registered before the module is loaded. An optional second
 * argument becomes the branch claim of a signed-in principal, and IBranchConfigurationProvider
 * then resolves the branch. A resolved branch is made current inside a Change scope while the
 * user's grant is checked. Exit code 2 means bad usage, 1 means a BusinessException from
 * resolving, and 0 covers the other outcomes.
 */
using System;
using System.IO;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Security.Claims;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches.Example
{
    /// <summary>
    /// Does the host's part: reads SETTINGS as the configuration, loads the module, signs in a user
    /// whose branch claim is BRANCH when it is given, and shows the branch the module resolves.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- SETTINGS [BRANCH]");
                return 2;
            }

            // GetFullPath resolves a relative SETTINGS path against the working directory, and
            // with optional false a missing file makes Build throw.
            var configuration = new ConfigurationBuilder()
                .AddJsonFile(Path.GetFullPath(args[0]), optional: false)
                .Build();

            var services = new ServiceCollection();
            // Registered as an instance because GetConfiguration reads only a descriptor's
            // ImplementationInstance.
            services.AddSingleton<IConfiguration>(configuration);
            services.AddGalralinModule(typeof(GalralinMultiBranchesModule));

            using (var provider = services.BuildServiceProvider())
            {
                var userId = Guid.NewGuid();
                // Without BRANCH no principal is set here, so the run shows the unresolved case.
                if (args.Length > 1)
                {
                    // The non-null authentication type makes the identity authenticated. The
                    // branch value is passed raw, so it may be an id or a name.
                    Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(
                        new[]
                        {
                            new Claim(ClaimTypes.NameIdentifier, userId.ToString()),
                            new Claim(GalralinMultiBranchesClaimTypes.BranchId, args[1])
                        },
                        "example"));
                }

                BranchConfiguration branch;
                try
                {
                    branch = await provider.GetRequiredService<IBranchConfigurationProvider>().GetAsync().ConfigureAwait(false);
                }
                catch (BusinessException exception)
                {
                    Console.WriteLine($"{exception.Code}: {exception.Message} {exception.Details}");
                    return 1;
                }

                // Null is the case where nothing resolved a branch.
                if (branch == null)
                {
                    Console.WriteLine("Host: no branch is resolved.");
                    return 0;
                }

                Console.WriteLine($"Branch found: {branch.Id} {branch.Name}");

                var currentBranch = provider.GetRequiredService<ICurrentBranch>();
                using (currentBranch.Change(branch.Id, branch.Name))
                {
                    Console.WriteLine($"Current branch: {currentBranch.Id} {currentBranch.Name} ({currentBranch.GetMultiBranchesSide()})");
                    // CheckAsync throws GalralinAuthorizationException when the user is not
                    // granted, so the next line is reached only on a grant.
                    await provider.GetRequiredService<IUserBranchChecker>().CheckAsync(userId, branch.Id).ConfigureAwait(false);
                    Console.WriteLine($"User {userId} is granted the branch {branch.Name}.");
                }

                // Change's scope has been disposed, so the side reflects whichever branch was
                // current before it.
                Console.WriteLine($"After the change: {currentBranch.GetMultiBranchesSide()}");
                return 0;
            }
        }
    }
}
