using System.Threading;

namespace Torritix.SupportAssist.Client.Utilities
{
    public static class SystemUtility
    {
        /// <summary>
        /// The machine-wide named mutex that marks the running instance.
        /// </summary>
        private static Mutex instanceMutex;

        /// <summary>
        /// Method to check whether no other process holds the instance lock of the given name.
        /// </summary>
        /// <param name="name">The name of the instance lock.</param>
        /// <returns>True when this is the first instance on the machine.</returns>
        public static bool IsFirstInstance(string name)
        {
            /* Not initially owned, so that any thread may let it go by closing the handle. */
            instanceMutex = new Mutex(false, @"Global\" + name, out bool createdNew);
            // The handle stays open even when createdNew is false, so the name lives on until
            // ReleaseMutex closes it.
            return createdNew;
        }

        /// <summary>
        /// Method to let the instance lock go.
        /// </summary>
        public static void ReleaseMutex()
        {
            // Closing the handle lets a later IsFirstInstance return true again; a second call
            // finds null and does nothing.
            instanceMutex?.Dispose();
            instanceMutex = null;
        }
    }
}
