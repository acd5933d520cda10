/*
 * Holds the current branch in an AsyncLocal behind one shared Instance, so the value follows the
 * async flow that set it rather than the thread. A value set inside an awaited method does not
 * flow back to its caller, and an unset flow reads null.
 */
using System.Threading;

namespace Ixtetor.Galralin.MultiBranches
{
    public class AsyncLocalCurrentBranchAccessor : ICurrentBranchAccessor
    {
        public static AsyncLocalCurrentBranchAccessor Instance { get; } = new AsyncLocalCurrentBranchAccessor();

        public BasicBranchInfo Current
        {
            get => _currentScope.Value;
            set => _currentScope.Value = value;
        }

        private readonly AsyncLocal<BasicBranchInfo> _currentScope;

        private AsyncLocalCurrentBranchAccessor()
        {
            _currentScope = new AsyncLocal<BasicBranchInfo>();
        }
    }
}
