/*
 * Contract for a sub-agent that exposes its framework agent and can be started and stopped.
 */
using Torritix.Client.Framework.Agent;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces
{
    public interface IDataSanitizationSubAgent
    {
        Torritix.Client.Framework.Agent.Agent Agent { get; }

        void StartAgent();

        void StopAgent();
    }
}
