/*
 * Grants every user every branch: both overloads ignore their arguments and the options and return
 * true, so CheckAsync never throws while this checker is in use.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches.ConfigurationStore
{
    [Dependency(TryRegister = true)]
    public class DefaultUserBranchChecker : IUserBranchChecker, ITransientDependency
    {
        private readonly GalralinDefaultBranchStoreOptions _options;

        public DefaultUserBranchChecker(
            IOptionsMonitor<GalralinDefaultBranchStoreOptions> options)
        {
            _options = options.CurrentValue;
        }

        /// <summary>
        /// Neither the user nor the branch is looked at, not even whether the branch exists in the
        /// configured list.
        /// </summary>
        public Task<bool> IsGrantedAsync(Guid userId, Guid branchId)
        {
            // NOTE:在配置文件中维护的分支数据默认分配到了所有用户。
            return Task.FromResult(true);
        }

        public Task<bool> IsGrantedAsync(Guid userId, string branchName)
        {
            // NOTE:在配置文件中维护的分支数据默认分配到了所有用户。
            return Task.FromResult(true);
        }
    }
}
