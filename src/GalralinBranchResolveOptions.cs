/*
 * Ordered contributor list read by BranchResolver, seeded with the CurrentUser contributor.
 * Contributors added after it run only for unauthenticated users, since it handles every
 * authenticated one.
 */
using System.Collections.Generic;

namespace Ixtetor.Galralin.MultiBranches
{
    public class GalralinBranchResolveOptions
    {
        public List<IBranchResolveContributor> BranchResolvers { get; }

        public GalralinBranchResolveOptions()
        {
            BranchResolvers = new List<IBranchResolveContributor>
            {
                new CurrentUserBranchResolveContributor()
            };
        }
    }
}
