/*
 * Exposes the driver id, channel type id and channel index of a waggon driver connection. Each
 * value is read from the property of the same name on this node, and each accessor is created on
 * first use and cached.
 */
#region

using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

#endregion

namespace BelneVel.MadaConfiguration.Parameters
{
    public class WaggonDriverConnectionParameters : NodeParameters, IWaggonDriverConnectionParameters
    {
        public WaggonDriverConnectionParameters(IPropertiesAccessor propertiesAccessor,
                                                IAccessRightsManager accessRightsManager,
                                                IEnvironmentContext context) : base(propertiesAccessor,
                                                                                    accessRightsManager,
                                                                                    context)
        {
        }

        private IProperty<string> driverId;
        /// <summary>
        /// Read as a string from the "DriverId" property on this node.
        /// </summary>
        public IProperty<string> DriverId => driverId ?? (driverId = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "DriverId"));

        private IProperty<string> channelTypeId;
        public IProperty<string> ChannelTypeId => channelTypeId ?? (channelTypeId = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "ChannelTypeId"));

        private IProperty<int> channelIndex;
        /// <summary>
        /// Read as an integer, unlike the two string identifiers.
        /// </summary>
        public IProperty<int> ChannelIndex => channelIndex ?? (channelIndex = new PropertyDescription<int>(PropertiesAccessor, accessRightsManager, "ChannelIndex"));
    }
}
