/*
 * Options type with one IsEnabled switch, false unless set.
 */
namespace Ixtetor.Galralin.MultiBranches
{
    public class GalralinMultiBranchesOptions
    {
        public bool IsEnabled { get; set; }
    }
}
