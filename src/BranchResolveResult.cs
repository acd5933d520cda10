/*
 * Outcome of one resolution run: the resolved id or name, or null, plus the names of the
 * contributors that ran, in order.
 */
using System.Collections.Generic;

namespace Ixtetor.Galralin.MultiBranches
{
    public class BranchResolveResult
    {
        public string BranchIdOrName { get; set; }

        public List<string> AppliedResolvers { get; }

        public BranchResolveResult()
        {
            AppliedResolvers = new List<string>();
        }
    }
}
