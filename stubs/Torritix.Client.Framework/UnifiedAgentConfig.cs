// Stand-in for the maker's agent host framework, which cannot be had here: it holds the configuration and loads no plugins.
using System;
using System.Collections.Generic;

namespace Torritix.UnifiedAgent.Common
{
    public class UnifiedAgentConfig
    {
        public UnifiedAgentConfig(Guid agentGuid, Guid agentEventGuid)
        {
            AgentGuid = agentGuid;
            AgentEventGuid = agentEventGuid;
        }

        public Guid AgentGuid { get; }

        public Guid AgentEventGuid { get; }

        public string ProductName { get; set; }

        public string ServiceName { get; set; }

        public string ProductVersion { get; set; }

        public bool AllowUnelevatedExecution { get; set; }

        public string[] PluginWildcards { get; set; }

        public List<Guid> PluginsToPublish { get; set; }

        public string LogPrefixName { get; set; }

        public string[] ValidCertificateHashes { get; set; }
    }
}
