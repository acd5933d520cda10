/*
 * Describes one branch by id, name and active flag.
 */
using System;

namespace Ixtetor.Galralin.MultiBranches
{
    [Serializable]
    public class BranchConfiguration
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public BranchConfiguration()
        {
            // New instances start active, so an entry filled through setters that never sets
            // IsActive passes the active check in BranchConfigurationProvider.
            IsActive = true;
        }

        public BranchConfiguration(Guid id, string name)
            : this()
        {
            Check.NotNull(name, nameof(name));

            Id = id;
            Name = name;
        }
    }
}
