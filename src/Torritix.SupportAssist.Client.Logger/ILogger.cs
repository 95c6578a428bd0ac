namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Interface for writing log entries.
    /// </summary>
    public interface ILogger
    {
        void Info(string message);

        /// <summary>
        /// The console logger writes Debug entries too, as it applies no level filter.
        /// </summary>
        void Debug(string message);

        void Error(string message);
    }
}
