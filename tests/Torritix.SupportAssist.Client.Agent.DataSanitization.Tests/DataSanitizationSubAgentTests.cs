/*
 * Checks that stopping the sub-agent after a failed start still closes the instance-lock handle. A
 * named mutex exists while any handle to it is open, so the second IsFirstInstance returns true
 * only if the first handle was closed.
 */
using System;
using System.Runtime.Versioning;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces;
using Torritix.SupportAssist.Client.Utilities;
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization.Tests
{
    [SupportedOSPlatform("windows")]
    public class DataSanitizationSubAgentTests
    {
        [Fact]
        public void StopAgent_AfterFailedStart_ReleasesInstanceLock()
        {
            string lockName = Guid.NewGuid().ToString();
            Assert.True(SystemUtility.IsFirstInstance(lockName));
            var subAgent = new DataSanitizationSubAgent(new FailingAgentFactory(), new AgentWrapper());

            // FailingAgentFactory throws from Create, so StartAgent fails with that exception.
            Assert.Throws<InvalidOperationException>(subAgent.StartAgent);
            subAgent.StopAgent();

            Assert.True(SystemUtility.IsFirstInstance(lockName));
            // Closes the handle opened just above.
            SystemUtility.ReleaseMutex();
        }

        private sealed class FailingAgentFactory : IAgentFactory
        {
            public Torritix.Client.Framework.Agent.Agent Create()
            {
                throw new InvalidOperationException("The agent could not be created.");
            }
        }
    }
}
