using System.Threading;
using System.Runtime.Versioning;
using Torritix.Client.Framework;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.Utilities;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization
{
    [SupportedOSPlatform("windows")]
    public sealed class DataSanitizationSubAgent : IDataSanitizationSubAgent
    {
        private static readonly ILogger logger = LogManager.GetLogger(typeof(DataSanitizationSubAgent));

        /// <summary>
        /// The dependency factory for creating an instance of Agent.
        /// </summary>
        private readonly IAgentFactory _agentFactory;

        private readonly IAgentWrapper _agentWrapper;

        /// <summary>
        /// An instance of the data sanitization agent.
        /// </summary>
        public Torritix.Client.Framework.Agent.Agent Agent { get; private set; }

        /// <summary>
        /// The event starts unsignaled, so the wait in StartAgent blocks until StopAgent sets it.
        /// </summary>
        private readonly AutoResetEvent _agentAutoResetEvent = new(false);

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="agentFactory">Dependency- Factory for creating an instance of agent</param>
        /// <param name="agentWrapper">An instance of <see cref="AgentWrapper"/></param>
        public DataSanitizationSubAgent(IAgentFactory agentFactory, IAgentWrapper agentWrapper)
        {
            _agentFactory = agentFactory;
            _agentWrapper = agentWrapper;
        }

        /// <summary>
        /// Method to validate the state of the data sanitization agent instance. Once the agent starts the execution 
        /// of the program to wait for another agent to complete it’s processing.
        /// </summary>
        public void StartAgent()
        {
            logger.Info("Attempting to start agent.");
            Agent = _agentFactory.Create();
            Agent.StartThread();

            /* Registering an event to stop the data sanitization agent. */
            Agent.RegisterForEvent("DisposeDataSanitizationAgent", DataSanitizationAgent_Dispose);

            logger.Info("All the necessary setup has been completed and is waiting for the agent to become ready.");

            // This spins on Thread.Yield with no timeout, so StartAgent does not return while the
            // wrapper keeps reporting the agent as not started.
            while (!_agentWrapper.IsStarted(Agent))
                Thread.Yield();

            logger.Info($"The data sanitization sub-agent started successfully with the thread id: {Thread.GetCurrentProcessorId()}");
            // The calling thread parks here, which keeps Main from returning, until StopAgent
            // signals the event.
            _agentAutoResetEvent.WaitOne();
        }

        /// <summary>
        /// Method to exit the data sanitization agent.
        /// </summary>
        public void StopAgent()
        {
            logger.Info("Attempting to stop agent.");
            logger.Debug("Flushing all the setups before exiting the data sanitization agent.");

            // Agent is still null when StopAgent runs before Create succeeded, for example from
            // the error path in Main.
            if (Agent is not null)
            {
                Agent.StopThread();
                Agent.StopAgent();
                Agent.Dispose();
            }

            // The event must be set before it is disposed so the thread blocked in StartAgent is
            // released.
            _agentAutoResetEvent.Set();
            // This runs even when no agent was created.
            SystemUtility.ReleaseMutex();
            _agentAutoResetEvent.Dispose();
            logger.Info("The data sanitization agent has been exited successfully");
        }

        /// <summary>
        /// Dispose the data sanitization agent.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        private void DataSanitizationAgent_Dispose(object sender, EventManagerArgs e)
        {
            logger.Debug("Event Triggered : DisposeDataSanitizationAgent");

            // This runs on whichever thread the framework uses to raise the dispose event.
            StopAgent();
        }
    }
}
