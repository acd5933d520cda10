/*
 * Holds a stored branch resolve result so it can be read back after resolution.
 */
namespace Ixtetor.Galralin.MultiBranches
{
    public interface IBranchResolveResultAccessor
    {
        BranchResolveResult Result { get; set; }
    }
}
