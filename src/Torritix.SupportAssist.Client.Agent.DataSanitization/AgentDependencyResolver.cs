using System;
using System.Runtime.Versioning;
using Microsoft.Extensions.DependencyInjection;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.Agent.DataSanitization.Interfaces;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization
{
    [SupportedOSPlatform("windows")]
    public static class AgentDependencyResolver
    {
        /// <summary>
        /// Collection of services registry.
        /// </summary>
        private static ServiceCollection ServiceRegistryCollections { get; } = new ServiceCollection();

        /// <summary>
        /// The IServiceProvider instance.
        /// </summary>
        private static IServiceProvider serviceProvider;

        /// <summary>
        /// An object representing the current calling class used to ensure thread safety.
        /// </summary>
        private static readonly object _syncObject = new();

        /// <summary>
        /// Method to initialize the required dependencies to the service provider.
        /// </summary>
        /// <returns>An IServiceProvider that represents the service resolved.</returns>
        public static IServiceProvider InitializeDependencies()
        {
            // The lock makes concurrent first calls build a single provider, and every later call
            // returns that cached instance.
            lock (_syncObject)
            {
                // Returning early keeps the three singletons from being registered again in the
                // shared static collection.
                if (serviceProvider is not null)
                    return serviceProvider;

                // Singleton lifetime means the provider hands out one shared instance of each
                // service for the life of the process.
                ServiceRegistryCollections.AddSingleton<IAgentFactory, AgentFactory>();
                ServiceRegistryCollections.AddSingleton<IAgentWrapper, AgentWrapper>();
                ServiceRegistryCollections.AddSingleton<IDataSanitizationSubAgent, DataSanitizationSubAgent>();

                /* Service resolver build to resolves the services. */
                serviceProvider = ServiceRegistryCollections.BuildServiceProvider();
                return serviceProvider;
            }
        }
    }
}
