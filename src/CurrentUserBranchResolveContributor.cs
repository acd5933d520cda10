/*
 * Resolves the branch from the signed-in user's claims, taking the branch id claim and falling
 * back to the default branch id claim.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Ixtetor.Galralin.Users;

namespace Ixtetor.Galralin.MultiBranches
{
    public class CurrentUserBranchResolveContributor : BranchResolveContributorBase
    {
        public const string ContributorName = "CurrentUser";

        public override string Name => ContributorName;

        public override Task ResolveAsync(IBranchResolveContext context)
        {
            var currentUser = context.ServiceProvider.GetRequiredService<ICurrentUser>();
            // Any authenticated user marks the context handled, even when neither claim exists, so
            // resolution stops and a null value means the host. Anonymous users leave the context
            // untouched for later contributors.
            if (currentUser.IsAuthenticated)
            {
                context.Handled = true;
                context.BranchIdOrName = currentUser.FindBranchId();
            }

            return Task.CompletedTask;
        }
    }
}
