/*
 * Wires the multi-branch services into the module system on top of the data, security and event
 * bus modules.
 */
using Microsoft.Extensions.DependencyInjection;
using Ixtetor.Galralin.Data;
using Ixtetor.Galralin.EventBus.Abstractions;
using Ixtetor.Galralin.MultiBranches.ConfigurationStore;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.Security;

namespace Ixtetor.Galralin.MultiBranches
{
    [DependsOn(
        typeof(GalralinDataModule),
        typeof(GalralinSecurityModule),
        typeof(GalralinEventBusAbstractionsModule)
    )]
    public class GalralinMultiBranchesModule : GalralinModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // One AsyncLocal accessor instance is shared by every consumer, so
            // CurrentBranch.Change and all readers see the same ambient branch.
            context.Services
                .AddSingleton<ICurrentBranchAccessor>(AsyncLocalCurrentBranchAccessor.Instance);

            var configuration = context.Services.GetConfiguration();

            // Binds the default store options from the application configuration; this is the
            // branch list that DefaultBranchStore and DefaultUserBranchChecker read.
            Configure<GalralinDefaultBranchStoreOptions>(configuration);
        }
    }
}
