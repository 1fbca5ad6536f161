/*
 * Supplies the configuration root for the EtherCAT device model. It returns the user-preferred
 * connections looked up through the stored site and configuration string, or the shared default
 * configuration when that lookup gives nothing.
 */
using System.ComponentModel;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Dtms.EtherCat.Configuration;
using BelneVel.Dtms.Base.Infrastructure;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Atoms;
using BelneVel.Dtms.Common;
using Syritia.UIFramework;

namespace BelneVel.Dtms.EtherCat.DeviceModel
{
    internal class ConfigurationRootProvider : IConfigurationRootProvider
    {
        private readonly ISite site;

        private readonly string userPreferredConnectionsConfig;

        public ConfigurationRootProvider(ISite site, string userPreferredConnectionsConfig)
        {
            this.site = site;
            this.userPreferredConnectionsConfig = userPreferredConnectionsConfig;
        }

        public ConfigurationRoot GetConfiguration()
        {
            // A null result from the user lookup falls back to Extensions.Configuration, so
            // callers get that default whenever the lookup returns null.
            return UserDefinedPreferredConnections.GetUserPreferredConnections(this.site, this.userPreferredConnectionsConfig)
                   ?? Extensions.Configuration;
        }
    }
}
