using System;
using System.Xml.Linq;
using BelneVel.SignalConnection.Common.HelperClasses;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
  /// <summary>
  /// Provides methods for creation of the channel porxy syndicate for ArcLink devices.
  /// </summary>
  internal class ArcLinkChannelProxyFactory : ChannelProxyFactory
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ArcLinkChannelProxyFactory"/> class.
    /// </summary>
    /// <param name="dtmProxy">The dtm proxy.</param>
    /// <param name="busCategory">The bus category.</param>
    public ArcLinkChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
      : base(dtmProxy, busCategory)
    {
    }

    /// <summary>
    /// Gets the bit offset of the process channel element.
    /// </summary>
    /// <param name="channelElement">The channel element.</param>
    /// <returns>The offset starting always at 0.</returns>
    protected override long GetBitOffset(XElement channelElement)
    {
      // ArcLink channels take their offset from the channel element instead of the base default of
      // 0.
      return FieldbusHelper.GetArcLinkIOBitOffset(channelElement);
    }
  }
}
