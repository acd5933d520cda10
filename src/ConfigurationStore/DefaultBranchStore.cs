/*
 * Looks branches up in the array bound into GalralinDefaultBranchStoreOptions, matching by exact
 * name or by id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches.ConfigurationStore
{
    [Dependency(TryRegister = true)]
    public class DefaultBranchStore : IBranchStore, ITransientDependency
    {
        private readonly GalralinDefaultBranchStoreOptions _options;

        /// <summary>
        /// The options value is read once here, so an instance keeps the branch list it saw at
        /// construction.
        /// </summary>
        public DefaultBranchStore(IOptionsMonitor<GalralinDefaultBranchStoreOptions> options)
        {
            _options = options.CurrentValue;
        }

        public Task<BranchConfiguration> FindAsync(string name)
        {
            // Name matching uses case-sensitive string equality. A null array or no match gives
            // null, and with duplicate names the first entry wins.
            return Task.FromResult(_options.Branches?.FirstOrDefault(t => t.Name == name));
        }

        public Task<BranchConfiguration> FindAsync(Guid id)
        {
            return Task.FromResult(_options.Branches?.FirstOrDefault(t => t.Id == id));
        }
    }
}
