/*
 * Runs the data sanitization sub-agent as a single-instance process. Main builds the service
 * container, resolves the sub-agent, checks that no other instance is running by using the
 * assembly's Guid attribute, hooks the unhandled-exception handler, and then calls StartAgent,
 * which blocks until the agent is stopped. If an exception occurs on this path, or an unhandled
 * exception is raised later, StopAgent is called on the resolved sub-agent if one exists.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Extensions.DependencyInjection;
using Torritix.SupportAssist.Client.Utilities;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization
{
    [SupportedOSPlatform("windows")]
    public static class Program
    {
        private static readonly ILogger logger = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// An instance of the data sanitization sub-agent.
        /// </summary>
        public static IDataSanitizationSubAgent DataSanitizationAgent { get; private set; }

        /// <summary>
        /// Main entry point.
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            try
            {
                IServiceProvider serviceProvider = AgentDependencyResolver.InitializeDependencies();

                if (serviceProvider is null)
                {
                    logger.Error("Failed to initialize dependencies.");
                    return;
                }

                // The sub-agent is resolved before the single-instance check, so a second instance
                // still builds the container but returns without starting.
                DataSanitizationAgent = serviceProvider.GetService<IDataSanitizationSubAgent>();

                var guidAttributes = (GuidAttribute[])Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false);
                // When the assembly has no GuidAttribute, an empty string is passed as the
                // instance key.
                if (!SystemUtility.IsFirstInstance(guidAttributes?.Length > 0 ? guidAttributes[0].Value : string.Empty))
                {
                    logger.Info("Another instance is already running.");
                    return;
                }

                logger.Info("Initializing the data sanitization sub-agent.");

                // Removing the handler before adding it keeps it from being attached twice if Main
                // runs again in the same domain.
                AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                /* Starting the data sanitization agent to perform background tasks. */
                DataSanitizationAgent.StartAgent();
            }
            catch (Exception ex)
            {
                logger.Error("An internal error occurred in the data sanitization sub-agent: " + ex.Message);
                // The null-conditional call is needed because the exception may occur before the
                // sub-agent is resolved.
                DataSanitizationAgent?.StopAgent();
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            logger.Error("The data sanitization sub-agent exited due to an error.");

            DataSanitizationAgent?.StopAgent();
            // Clearing the property makes any later stop through this handler or Main's catch
            // block skip the call.
            DataSanitizationAgent = null;
        }
    }
}
