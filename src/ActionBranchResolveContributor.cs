/*
 * Adapts a plain delegate into a branch resolve contributor named "Action". ResolveAsync runs the
 * delegate synchronously against the shared context and returns a completed task. To stop later
 * contributors, the delegate must set BranchIdOrName or Handled itself.
 */
using System;
using System.Threading.Tasks;

namespace Ixtetor.Galralin.MultiBranches
{
    public class ActionBranchResolveContributor : BranchResolveContributorBase
    {
        public const string ContributorName = "Action";

        public override string Name => ContributorName;

        private readonly Action<IBranchResolveContext> _resolveAction;

        public ActionBranchResolveContributor(Action<IBranchResolveContext> resolveAction)
        {
            Check.NotNull(resolveAction, nameof(resolveAction));

            _resolveAction = resolveAction;
        }

        public override Task ResolveAsync(IBranchResolveContext context)
        {
            _resolveAction(context);
            return Task.CompletedTask;
        }
    }
}
