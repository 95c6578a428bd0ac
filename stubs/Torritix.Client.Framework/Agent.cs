// Stand-in for the maker's agent host framework, which cannot be had here.
// Host events arrive on standard input, one event name a line.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Client.Framework.Agent
{
    public class Agent : IDisposable
    {
        private readonly ConcurrentDictionary<string, EventHandler<EventManagerArgs>> _eventHandlers = new();

        private volatile bool _running;

        /// <param name="agentConfig">The agent configuration; the stand-in loads no plugins from it.</param>
        public Agent(UnifiedAgentConfig agentConfig)
        {
        }

        /// <summary>
        /// True once the agent's thread runs.
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Starts the agent's thread. It is a foreground thread, so the process lives until a handler has finished.
        /// </summary>
        public void StartThread()
        {
            _running = true;
            new Thread(RaiseEvents).Start();
        }

        public void RegisterForEvent(string eventName, EventHandler<EventManagerArgs> handler)
        {
            _eventHandlers[eventName] = handler;
        }

        /// <summary>
        /// Ends the agent's thread after the current event; it does not wait, as handlers call it on that thread.
        /// </summary>
        public void StopThread()
        {
            _running = false;
        }

        public void StopAgent()
        {
            IsStarted = false;
        }

        public void Dispose()
        {
            _eventHandlers.Clear();
        }

        /// <summary>
        /// Raises each event name read from standard input to the handler registered under it; other names are ignored.
        /// </summary>
        private void RaiseEvents()
        {
            IsStarted = true;
            string eventName;
            while (_running && (eventName = Console.ReadLine()) is not null)
            {
                if (_eventHandlers.TryGetValue(eventName, out var handler))
                    handler(this, new EventManagerArgs(eventName));
            }
        }
    }
}
