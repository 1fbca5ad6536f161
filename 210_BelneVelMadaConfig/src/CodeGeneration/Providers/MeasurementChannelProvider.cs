/*
 * Exposes a controller's measuring switch, stored as one boolean property. It reports a fixed set
 * of eight channels that all share that switch.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// The fast measurement channels of a controller, kept in the controller's properties.
    /// </summary>
    public class MeasurementChannelProvider : IMeasurementChannelProvider
    {
        private const string EnabledPath = @"MeasurementChannels\Activated";

        /// <summary>
        /// Channel ids run from 1 up to this count.
        /// </summary>
        private const int ChannelCount = 8;

        private readonly IPropertiesAccessor propertiesAccessor;

        public MeasurementChannelProvider(IPropertiesAccessor propertiesAccessor)
        {
            this.propertiesAccessor = propertiesAccessor;
        }

        public bool Enabled
        {
            // A missing property reads as false. The value is read only after the property is
            // known to exist.
            get { return this.propertiesAccessor.PropertyExists(EnabledPath) && this.propertiesAccessor.GetPropertyValue<bool>(EnabledPath); }
            set { this.propertiesAccessor.SetPropertyValue<bool>(EnabledPath, value); }
        }

        /// <summary>
        /// Channels 1 to 8, all enabled when measuring is.
        /// </summary>
        public IList<IMeasurementChannel> GetChannels()
        {
            var channels = new List<IMeasurementChannel>();
            for (var id = 1; id <= ChannelCount; id++)
            {
                // Enabled is read again for each of the eight channels, and every call returns new
                // channel objects.
                channels.Add(new MeasurementChannel { Id = id, Enabled = this.Enabled });
            }

            return channels;
        }
    }
}
