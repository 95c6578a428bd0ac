namespace Torritix.SupportAssist.Client.ServiceRegistry
{
    /// <summary>
    /// Never null: an empty array, so callers may enumerate it without checks.
    /// </summary>
    public static class PluginsInformation
    {
        /// <summary>
        /// Thumbprints of the certificates that the product's plugins are signed with; none, as no signed build exists here.
        /// </summary>
        public static string[] CertificateHash { get; } = new string[0];
    }
}
