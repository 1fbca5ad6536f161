using System;
using System.Xml.Linq;
using Jigfdt.Fdt100;
using BelneVel.SignalConnection.Common.HelperClasses;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
  /// <summary>
  /// Provides methods for the creation of the channel proxy syndicate.
  /// </summary>
  internal class ProfibusChannelProxyFactory : ChannelProxyFactory
  {
    /// <summary>
    /// Kept separately so the I/O direction check can walk the DTM parents.
    /// </summary>
    private readonly IDtmProxy dtmProxy;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProfibusChannelProxyFactory"/> class.
    /// </summary>
    /// <param name="dtmProxy">The dtm proxy.</param>
    /// <param name="busCategory">The bus category.</param>
    public ProfibusChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
      : base(dtmProxy, busCategory)
    {
      this.dtmProxy = dtmProxy;
    }

    /// <summary>
    /// Creates a process channel proxy.
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="channelElement">The channel element.</param>
    /// <param name="channelTypeElement">The channel type.</param>
    /// <returns>
    /// A process channel proxy for profibus.
    /// </returns>
    protected override ProcessChannelProxy GetChannelProxy(IFdtChannel channel, XElement channelElement, XElement channelTypeElement)
    {
      // The direction is resolved once and used both in the name and as the channel's IOType, so
      // the two stay consistent.
      var ioTypeMasterOrSlave = GetIoTypeMasterOrSlave(channelElement);
      return new ProcessChannelProxy(DtmProxy, channel,
        BusCategory,
        GetBitOffset(channelElement),
        FieldbusHelper.GetProfibusName(channelElement, ioTypeMasterOrSlave),
        ioTypeMasterOrSlave,
        FieldbusHelper.GetDataType(channelElement),
        FieldbusHelper.GetBitLength(channelElement),
        0,
        ChannelOwnerIsMaster(DtmProxy));
    }

    /// <summary>
    /// Determines whether an owner of this channel is a master DTM.
    /// </summary>
    /// <param name="deviceDtm">The device DTM.</param>
    /// <returns>
    ///   <c>True</c> if the device
    ///  is a master DTM, otherwise <c>false</c>.
    /// </returns>
    protected override bool ChannelOwnerIsMaster(IDtmProxy deviceDtm)
    {
      if (deviceDtm.ClassId.Equals("{ACAC6BF8-1C77-4F14-AB5C-92052BAF5E2F}", StringComparison.InvariantCultureIgnoreCase))
      {
        return false;
      }

      if (deviceDtm.ClassId.Equals("{A930A5AF-1228-4D60-AB20-89A0B72C4989}", StringComparison.InvariantCultureIgnoreCase))
      {
        return true;
      }

      if (deviceDtm.ClassId.Equals("{D7440311-1706-4BCB-9BEA-F133E90BCB66}", StringComparison.InvariantCultureIgnoreCase))
      {
        return true;
      }

      return deviceDtm.Parent.Parent.ClassId.Equals("{49A54986-8A00-48E6-8A31-4A83E36D86DA}", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Gets the bit offset of the process channel element.
    /// </summary>
    /// <param name="channelElement">The channel element.</param>
    /// <returns>The Profibus addr.</returns>
    protected override long GetBitOffset(XElement channelElement)
    {
      return FieldbusHelper.GetProfibusBitOffset(channelElement);
    }

    /// <summary>
    /// A channel whose DTM grandparent has the given class ID has input and output swapped; other
    /// IO types pass through unchanged.
    /// </summary>
    private IOType GetIoTypeMasterOrSlave(XElement channelElement)
    {
      var isInSlot = false;
      var ioType = FieldbusHelper.GetIoType(channelElement);
      // Parent must not be null here; only the grandparent is checked.
      var deviceDtmFromSlot = dtmProxy.Parent.Parent;
      if (deviceDtmFromSlot != null)
      {
        isInSlot = deviceDtmFromSlot.ClassId.Equals("{BE8B4A88-847F-48f7-B724-B86DBDB9712A}", StringComparison.InvariantCultureIgnoreCase);
      }

      if (isInSlot)
      {
        if (ioType == IOType.InputSignal)
        {
          ioType = IOType.OutputSignal;
        }
        else if (ioType == IOType.OutputSignal)
        {
          ioType = IOType.InputSignal;
        }
      }

      return ioType;
    }
  }
}
