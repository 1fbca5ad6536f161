using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Adding a device to one of a DTM's channels through the DTM.
    /// </summary>
    public static class DtmProxyChannelExtensions
    {
        /// <summary>
        /// Puts <paramref name="child"/> on the bus of <paramref name="channel"/>, a channel of <paramref name="parent"/>
        /// (as the last device), telling the container's views when <paramref name="notify"/>.
        /// </summary>
        /// <exception cref="ArgumentException">The channel is not one of the parent's channels that can take the device.</exception>
        public static void Add(this IDtmProxy parent, IFdtChannelProxy channel, IDtmProxy child, bool notify)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (channel == null)
            {
                throw new ArgumentNullException(nameof(channel));
            }

            if (!parent.GetListOfFdtChannelProxyUsableForAddOperation(child).Contains(channel))
            {
                throw new ArgumentException("The channel '" + channel.ChannelPath + "' of this DTM cannot take the device.", nameof(channel));
            }

            channel.Add(child, notify);
        }
    }
}
