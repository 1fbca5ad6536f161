/*
 * Base class for messages that carry a channel name and its data text. Both values must be
 * non-empty and cannot change after construction.
 */
using System;

namespace BelneVel.Vrp.Base
{
    public abstract class VirtualChannelMessageBase
    {
        /// <summary>
        /// The private constructor forces derived classes through the validating constructor.
        /// </summary>
        private VirtualChannelMessageBase()
        {
        }

        protected VirtualChannelMessageBase(string channelName, string channelData)
        {
            // An empty string is rejected as well as null, and both cases throw
            // ArgumentNullException.
            if (String.IsNullOrEmpty(channelName))
            {
                throw new ArgumentNullException(nameof(channelName));
            }

            if (String.IsNullOrEmpty(channelData))
            {
                throw new ArgumentNullException(nameof(channelData));
            }

            this.ChannelName = channelName;
            this.ChannelData = channelData;
        }

        public string ChannelName { get; private set; }

        public string ChannelData { get; private set; }
    }
}
