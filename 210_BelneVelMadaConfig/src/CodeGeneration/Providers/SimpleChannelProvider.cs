using System.Collections.Generic;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// Numbers the waggon driver channels of the external axes on from the channels the robot's axes use.
    /// </summary>
    public class SimpleChannelProvider : IWaggonDriverChannelProvider
    {
        private Dictionary<ushort, ushort> defaultChannels = new Dictionary<ushort, ushort>();

        private ushort usedChannels;

        private ushort externalAxis;

        public void Init<T>(params T[] parameters)
        {
            this.Init(new Dictionary<ushort, ushort>(), parameters);
        }

        /// <summary>
        /// Each entry (one per robot axis) uses one channel.
        /// </summary>
        public void Init<T>(Dictionary<ushort, ushort> extAxisDefaultChannels, params T[] parameters)
        {
            this.defaultChannels = extAxisDefaultChannels ?? new Dictionary<ushort, ushort>();
            this.usedChannels = (ushort)(parameters == null ? 0 : parameters.Length);
            this.externalAxis = 1;
        }

        public ushort GetActualWaggonDriverChannel(ushort waggonDriverIndex)
        {
            return this.GetActualWaggonDriverChannel(waggonDriverIndex, (ushort)(this.usedChannels + 1));
        }

        /// <summary>
        /// The current external axis's default channel when one is known, otherwise the given value.
        /// </summary>
        public ushort GetActualWaggonDriverChannel(ushort waggonDriverIndex, ushort defaultValue)
        {
            ushort channel;
            return this.defaultChannels.TryGetValue(this.externalAxis, out channel) ? channel : defaultValue;
        }

        public void IncrementChannels()
        {
            this.usedChannels++;
            this.externalAxis++;
        }
    }
}
