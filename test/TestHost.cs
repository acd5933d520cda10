/*
 * Builds a service provider the way the example host does, with an in-memory configuration of
 * three branches in place of a JSON file. It also sets the principal that the current user reads.
 * The before hook runs ahead of module loading, so its registrations exist before the module's
 * own. The after hook runs later, so its registrations come last.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using Ixtetor.Galralin.Modularity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches.Tests
{
    /// <summary>
    /// Loads the module as a host does, with three configured branches.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// Created once per test process and shared by every test, so tests compare against these
        /// rather than against fixed ids.
        /// </summary>
        public static readonly Guid NorthId = Guid.NewGuid();
        public static readonly Guid SouthId = Guid.NewGuid();
        public static readonly Guid ClosedId = Guid.NewGuid();

        public static ServiceProvider Load(
            Action<IServiceCollection> before = null,
            Action<IServiceCollection> after = null)
        {
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["Branches:0:Id"] = NorthId.ToString(),
                    ["Branches:0:Name"] = "North",
                    ["Branches:1:Id"] = SouthId.ToString(),
                    ["Branches:1:Name"] = "South",
                    ["Branches:1:IsActive"] = "true",
                    ["Branches:2:Id"] = ClosedId.ToString(),
                    ["Branches:2:Name"] = "Closed",
                    ["Branches:2:IsActive"] = "false"
                })
                .Build();

            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(configuration);
            before?.Invoke(services);
            services.AddGalralinModule(typeof(GalralinMultiBranchesModule));
            after?.Invoke(services);
            return services.BuildServiceProvider();
        }

        /// <summary>
        /// Sets the principal of the calling async flow, authenticated unless told otherwise, until disposed.
        /// </summary>
        public static IDisposable SignIn(Claim[] claims, bool authenticated = true)
        {
            var previous = Thread.CurrentPrincipal;
            // A null authentication type makes the identity unauthenticated.
            Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(claims, authenticated ? "test" : null));
            // Disposing restores the principal that was set before, so sign-ins can nest.
            return new DisposeAction(() => Thread.CurrentPrincipal = previous);
        }
    }
}
