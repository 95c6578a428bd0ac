using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Agent;
using Torritix.SupportAssist.Client.ServiceRegistry;
using Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces;
using Torritix.UnifiedAgent.Common;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization
{
    [SupportedOSPlatform("windows")]
    public sealed class AgentFactory : IAgentFactory
    {
        /// <summary>
        /// Create the data sanitization agent.
        /// </summary>
        /// <returns>An instance of the agent that was created.</returns>
        public Torritix.Client.Framework.Agent.Agent Create()
        {
            // A fresh configuration and agent are built on every call, and nothing is cached here.
            return new Torritix.Client.Framework.Agent.Agent(GetAgentConfig());
        }

        /// <summary>
        /// Method to retrieve the agent configuration.
        /// </summary>
        /// <returns>An instance of the agent configuration.</returns>
        private static UnifiedAgentConfig GetAgentConfig()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Both identifiers are fixed literals, so every run presents the same agent and event
            // identity to the framework.
            Guid agentGuid = new("{E3807A2A-73C8-444D-A5BE-6E349BCB4161}");
            Guid agentEventGuid = new("{6FB76772-137A-4DA5-AE92-ECECA340A74C}");

            var agentConfig = new UnifiedAgentConfig(agentGuid, agentEventGuid)
            {
                ProductName = "SupportAssistDataSanitizationSubAgent",
                ServiceName = "SupportAssistDataSanitizationSubAgent", //Unified Agent Installs Product with service name- this parameter can be reused cautiously
                ProductVersion = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion,
                AllowUnelevatedExecution = true,
                PluginWildcards = new string[]
                {
                    "Torritix.Client.Framework.Plugin.*dll", // Required to load logger plugin
                    "Torritix.SupportAssist.Client.Plugin.DataSanitization.dll"
                },

                PluginsToPublish = new List<Guid>() { new Guid("{2b5e9703-eaec-44de-8625-0ff6438ffb66}") },
                LogPrefixName = "DataSanitization",
                ValidCertificateHashes = PluginsInformation.CertificateHash
            };

            return agentConfig;
        }
    }
}
