// Stand-in for the maker's agent host framework, which cannot be had here.
using System;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Data of a host event.
    /// </summary>
    public class EventManagerArgs : EventArgs
    {
        public EventManagerArgs(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; }
    }
}
