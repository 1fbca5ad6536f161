using System;
using System.Xml.Linq;
using Jigfdt.Fdt100;
using BelneVel.SignalConnection.Common.HelperClasses;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
  /// <summary>
  /// Provides methods for the creation of the channel proxy syndicate.
  /// </summary>
  internal class ChannelProxyFactory : ChannelProxyFactoryBase
  {
    /// <summary>
    /// Cached on first read of IsMasterDtm, because the owner check does not change for this
    /// factory's DTM.
    /// </summary>
    private bool? isMasterDtm = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelProxyFactory" /> class.
    /// </summary>
    /// <param name="dtmProxy">The DTM proxy.</param>
    /// <param name="busCategory">The bus category.</param>
    public ChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
      : base(dtmProxy, busCategory)
    {
    }


    /// <summary>
    /// Gets a value indicating whether this instance is the master DTM.
    /// </summary>
    /// <value> <c>true</c> if this instance is master DTM, otherwise, <c>false</c>. </value>
    private bool IsMasterDtm
    {
      get
      {
        if (isMasterDtm.HasValue == false)
        {
          isMasterDtm = ChannelOwnerIsMaster(this.DtmProxy);
        }

        return isMasterDtm.Value;
      }
    }

    /// <summary>
    /// Creates a process channel proxy.
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="channelElement">The channel element.</param>
    /// <param name="channelTypeElement">The channel type.</param>
    /// <returns>
    /// A process channel proxy.
    /// </returns>
    protected override ProcessChannelProxy GetChannelProxy(IFdtChannel channel, XElement channelElement, XElement channelTypeElement)
    {
      // The 0 passed before the master flag is the swap value, so new channel proxies start
      // unswapped.
      return new ProcessChannelProxy(DtmProxy, channel,
                                     this.BusCategory,
                                     this.GetBitOffset(channelElement),
                                     this.GetName(channelElement, channelTypeElement),
                                     channelElement.GetIoType(),
                                     FieldbusHelper.GetDataType(channelElement),
                                     FieldbusHelper.GetBitLength(channelElement),
                                     0,
                                     IsMasterDtm);
    }

    /// <summary>
    /// Determines whether an owner of this channel is a master DTM.
    /// </summary>
    /// <param name="deviceDtm">The device DTM.</param>
    /// <returns>True if the  device
    ///  is a master DTM, otherwise false.</returns>
    protected virtual bool ChannelOwnerIsMaster(IDtmProxy deviceDtm)
    {
      bool isMasterDtm = true;

      return isMasterDtm;
    }

    /// <summary>
    /// Gets the bit offset of the process channel element.
    /// </summary>
    /// <param name="channelElement">The channel element.</param>
    /// <returns>The offset starting always at 0.</returns>
    protected virtual long GetBitOffset(XElement channelElement)
    {
      return 0;
    }

    /// <summary>
    /// Gets the name of the process channel element.
    /// </summary>
    /// <param name="channelElement">The channel element.</param>
    /// <param name="channelTypeElement">The channel type element.</param>
    /// <returns>The name of the channel.</returns>
    protected virtual string GetName(XElement channelElement, XElement channelTypeElement)
    {
      return FieldbusHelper.GetName(channelTypeElement);
    }
  }
}
