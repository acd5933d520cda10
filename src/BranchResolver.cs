/*
 * Runs the configured contributors in order against one shared context and reports the first
 * answer. Each call gets its own DI scope, so scoped services that contributors pull from the
 * context live only for that call.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches
{
    public class BranchResolver : IBranchResolver, ITransientDependency
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly GalralinBranchResolveOptions _options;

        public BranchResolver(
            IOptions<GalralinBranchResolveOptions> options,
            IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            _options = options.Value;
        }

        public virtual async Task<BranchResolveResult> ResolveBranchIdOrNameAsync()
        {
            var result = new BranchResolveResult();

            using (var scope = _serviceProvider.CreateScope())
            {
                var context = new BranchResolveContext(scope.ServiceProvider);

                // Every contributor that runs is recorded, including the one that resolved. For
                // example, with only the default CurrentUser contributor and an anonymous user,
                // AppliedResolvers is ["CurrentUser"] and BranchIdOrName stays null.
                foreach (var branchResolver in _options.BranchResolvers)
                {
                    await branchResolver.ResolveAsync(context).ConfigureAwait(false);
                    result.AppliedResolvers.Add(branchResolver.Name);

                    // The first contributor that sets a value or marks the request handled ends
                    // the loop, so the ones after it never run.
                    if (context.HasResolvedBranchOrHost())
                    {
                        result.BranchIdOrName = context.BranchIdOrName;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
