/*
 * Gets and sets the ambient branch info that CurrentBranch reads.
 */
namespace Ixtetor.Galralin.MultiBranches
{
    public interface ICurrentBranchAccessor
    {
        BasicBranchInfo Current { get; set; }
    }
}
