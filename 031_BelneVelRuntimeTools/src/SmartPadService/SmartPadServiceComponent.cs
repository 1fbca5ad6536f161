namespace BelneVel.RuntimeTools.SmartPadService
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;

    using Syritia.Components;
    using BelneVel.RuntimeTools.Interfaces;

    /// <summary>
    /// Looks up the smartPad credentials of a host in the configuration section
    /// <see cref="SectionName"/> (one entry per host); a host without an entry gets empty credentials.
    /// </summary>
    public static class SmartPadServiceComponent
    {
        public const string SectionName = "BelneVel.RuntimeTools.SmartPadCredentials";

        public static Credentials GetCredentials(IServiceProvider serviceProvider, string hostname)
        {
            var configurationService = serviceProvider?.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            var entries = configurationService?.ReadConfiguration(SectionName) as SmartPadCredentialEntry[];
            var entry = entries?.FirstOrDefault(e => string.Equals(e.Host, hostname, StringComparison.OrdinalIgnoreCase));
            return entry == null ? new Credentials(string.Empty, string.Empty) : new Credentials(entry.User, entry.Password);
        }
    }

    /// <summary>
    /// One host's credentials in the configuration.
    /// </summary>
    public class SmartPadCredentialEntry : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute("Host")]
        public string Host { get; set; }

        [XmlAttribute("User")]
        public string User { get; set; }

        [XmlAttribute("Password")]
        public string Password { get; set; }
    }
}
