/*
 * Event payload with a branch's id and name, published under the event name in its attribute; the
 * empty constructor lets it be built empty and filled through the setters.
 */
using System;
using Ixtetor.Galralin.Domain.Entities.Events.Distributed;
using Ixtetor.Galralin.EventBus;

namespace Ixtetor.Galralin.MultiBranches
{
    [Serializable]
    [EventName("galralin.multi_branches.branch.created")]
    public class BranchCreatedEto : EtoBase
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public BranchCreatedEto()
        {
        }
    }
}
