/*
 * Exposes the ambient branch's id and name and lets callers switch it for a disposable scope.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    public interface ICurrentBranch
    {
        bool IsAvailable { get; }

        Guid? Id { get; }

        string Name { get; }

        IDisposable Change(Guid? id, string name = null);
    }
}
