/*
 * Reads and changes the ambient branch through ICurrentBranchAccessor. Change installs a new
 * branch and hands back a disposable that restores the previous one.
 */
using System;
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches
{
    public class CurrentBranch : ICurrentBranch, ITransientDependency
    {
        private readonly ICurrentBranchAccessor _currentBranchAccessor;

        /// <summary>
        /// Depends only on Id, so Change(null, "x") leaves IsAvailable false while Name returns
        /// "x".
        /// </summary>
        public virtual bool IsAvailable => Id.HasValue;

        public virtual Guid? Id => _currentBranchAccessor.Current?.BranchId;

        public string Name => _currentBranchAccessor.Current?.Name;

        public CurrentBranch(ICurrentBranchAccessor currentBranchAccessor)
        {
            _currentBranchAccessor = currentBranchAccessor;
        }

        public IDisposable Change(Guid? id, string name = null)
        {
            return SetCurrent(id, name);
        }

        /// <summary>
        /// The parent value is captured before the swap, and disposing restores exactly that value.
        /// Nested changes must therefore be disposed innermost first to unwind correctly.
        /// </summary>
        private IDisposable SetCurrent(
            Guid? branchId,
            string name = null)
        {
            var parentScope = _currentBranchAccessor.Current;

            _currentBranchAccessor.Current = new BasicBranchInfo(
                branchId,
                name
            );

            return new DisposeAction(() =>
            {
                _currentBranchAccessor.Current = parentScope;
            });
        }
    }
}
