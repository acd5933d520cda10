/*
 * Turns the resolver's answer into a branch record. GetAsync asks the branch resolver for an id or
 * name and can store that result in the result accessor. It then looks the value up in the branch
 * store and throws for missing or inactive branches. A null resolved value yields a null
 * configuration, meaning no branch was chosen.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches
{
    public class BranchConfigurationProvider : IBranchConfigurationProvider, ITransientDependency
    {
        protected virtual IBranchResolver BranchResolver { get; }
        protected virtual IBranchStore BranchStore { get; }
        protected virtual IBranchResolveResultAccessor BranchResolveResultAccessor { get; }

        public BranchConfigurationProvider(
            IBranchResolver branchResolver,
            IBranchStore branchStore,
            IBranchResolveResultAccessor branchResolveResultAccessor)
        {
            BranchResolver = branchResolver;
            BranchStore = branchStore;
            BranchResolveResultAccessor = branchResolveResultAccessor;
        }

        public virtual async Task<BranchConfiguration> GetAsync(bool saveResolveResult = false)
        {
            var resolveResult = await BranchResolver.ResolveBranchIdOrNameAsync().ConfigureAwait(false);
            // Saving is opt-in and happens before the lookup, so the result is kept even when the
            // lookup throws; with NullBranchResolveResultAccessor it is discarded.
            if (saveResolveResult)
            {
                BranchResolveResultAccessor.Result = resolveResult;
            }

            BranchConfiguration branch = null;

            // A null id or name skips the lookup and returns null. This happens when no
            // contributor resolved anything, and also when one handled the request without naming
            // a branch.
            if (resolveResult.BranchIdOrName != null)
            {
                branch = await FindBranchAsync(resolveResult.BranchIdOrName)
                    .ConfigureAwait(false);

                if (branch == null)
                {
                    throw new BusinessException(
                            "Ixtetor.GalralinIo.MultiBranches:010001",
                            "Branch not found!",
                            $"There is no branch with the branch id or name: {resolveResult.BranchIdOrName}",
                            logLevel: LogLevel.Error);
                }

                if (!branch.IsActive)
                {
                    throw new BusinessException(
                            "Ixtetor.GalralinIo.MultiBranches:010002",
                            "Branch not active!",
                            $"The branch is no active with the branch id or name: {resolveResult.BranchIdOrName}",
                            logLevel: LogLevel.Error);
                }
            }

            return branch;
        }

        /// <summary>
        /// Values that parse as a Guid are looked up only by id, and all others only by name. For
        /// example "3f2504e0-4f89-11d3-9a0c-0305e82c3301" goes to FindAsync(Guid) while "north"
        /// goes to FindAsync(string), so a branch whose name is Guid-shaped cannot be found by name
        /// here.
        /// </summary>
        protected virtual async Task<BranchConfiguration> FindBranchAsync(string branchIdOrName)
        {
            if (Guid.TryParse(branchIdOrName, out Guid branchId))
            {
                return await BranchStore.FindAsync(branchId).ConfigureAwait(false);
            }
            else
            {
                return await BranchStore.FindAsync(branchIdOrName).ConfigureAwait(false);
            }
        }
    }
}
