using Torritix.Client.Framework.Agent;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces
{
    /// <summary>
    /// Interface for creating an instance of data sanitization agent.
    /// </summary>
    public interface IAgentFactory
    {
        /// <summary>
        /// Create the data sanitization agent.
        /// </summary>
        /// <returns>An instance of the agent that was created.</returns>
        Torritix.Client.Framework.Agent.Agent Create();
    }
}
