/*
 * Branch list for DefaultBranchStore, empty by default, so lookups find nothing until branches are
 * configured.
 */
namespace Ixtetor.Galralin.MultiBranches.ConfigurationStore
{
    public class GalralinDefaultBranchStoreOptions
    {
        public BranchConfiguration[] Branches { get; set; }

        public GalralinDefaultBranchStoreOptions()
        {
            Branches = new BranchConfiguration[0];
        }
    }
}
