/*
 * Implemented by objects that carry an optional branch id.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface IMultiBranch
    {
        Guid? BranchId { get; }
    }
}
