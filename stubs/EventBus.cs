// A stand-in for the Galralin framework, not the framework's code: event names and the distributed event base.
using System;

namespace Ixtetor.Galralin.EventBus
{
    /// <summary>
    /// Gives an event type its name on the bus.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EventNameAttribute : Attribute
    {
        public string Name { get; }

        public EventNameAttribute(string name)
        {
            Name = Check.NotNull(name, nameof(name));
        }
    }
}

namespace Ixtetor.Galralin.Domain.Entities.Events.Distributed
{
    /// <summary>
    /// Base class of the distributed event transfer objects.
    /// </summary>
    [Serializable]
    public abstract class EtoBase
    {
    }
}
