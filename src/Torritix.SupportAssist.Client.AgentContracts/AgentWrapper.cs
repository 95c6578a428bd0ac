namespace Torritix.SupportAssist.Client.AgentContracts
{
    public sealed class AgentWrapper : IAgentWrapper
    {
        /// <summary>
        /// Method to check whether the agent has started.
        /// </summary>
        /// <param name="agent">The agent to query.</param>
        /// <returns>True when the agent has started.</returns>
        public bool IsStarted(Torritix.Client.Framework.Agent.Agent agent)
        {
            // A null agent throws NullReferenceException here, as the property is read without a
            // check.
            return agent.IsStarted;
        }
    }
}
