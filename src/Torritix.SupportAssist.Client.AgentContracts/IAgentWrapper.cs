namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// Interface for querying the state of an agent.
    /// </summary>
    public interface IAgentWrapper
    {
        /// <summary>
        /// The agent is passed in on each call, so one wrapper serves any agent.
        /// </summary>
        bool IsStarted(Torritix.Client.Framework.Agent.Agent agent);
    }
}
