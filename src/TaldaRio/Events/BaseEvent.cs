using System.Collections;

namespace TaldaRio.Events
{
    /// <summary>
    /// Base of everything raised through GlobalEventManager, with optional extra data.
    /// </summary>
    public abstract class BaseEvent
    {
        public Hashtable Data { get; private set; }

        protected BaseEvent(Hashtable data = null)
        {
            Data = data ?? new Hashtable();
        }
    }
}
