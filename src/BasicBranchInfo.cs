/*
 * Immutable pair of an optional branch id and a name; a null BranchId makes CurrentBranch report
 * no branch.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    public class BasicBranchInfo
    {
        public Guid? BranchId { get; }

        public string Name { get; }

        public BasicBranchInfo(Guid? branchId, string name = null)
        {
            BranchId = branchId;
            Name = name;
        }
    }
}
