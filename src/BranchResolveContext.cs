/*
 * Mutable state handed to each resolve contributor in turn, carrying the scoped service provider
 * and the answer found so far.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    public class BranchResolveContext : IBranchResolveContext
    {
        public IServiceProvider ServiceProvider { get; }

        public string BranchIdOrName { get; set; }

        public bool Handled { get; set; }

        /// <summary>
        /// True once a contributor set an id or name or marked the request handled; handled with a
        /// null value stands for the host.
        /// </summary>
        public bool HasResolvedBranchOrHost()
        {
            return Handled || BranchIdOrName != null;
        }

        public BranchResolveContext(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }
    }
}
