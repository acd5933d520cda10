/*
 * Holds one shared string constant, DefaultBranchKey, for code that passes a branch under a common
 * key.
 */
namespace Ixtetor.Galralin.MultiBranches
{
    public class BranchResolverConsts
    {
        public const string DefaultBranchKey = "__branch";
    }
}
