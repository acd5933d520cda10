/*
 * Accessor that discards every stored result and always reads null, so saving resolve results has
 * no effect while it is in use.
 */
using Ixtetor.Galralin.DependencyInjection;

namespace Ixtetor.Galralin.MultiBranches
{
    public class NullBranchResolveResultAccessor : IBranchResolveResultAccessor, ISingletonDependency
    {
        public BranchResolveResult Result
        {
            get => null;
            set { }
        }
    }
}
