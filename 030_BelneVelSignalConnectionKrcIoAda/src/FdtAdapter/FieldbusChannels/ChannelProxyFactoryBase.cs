using System;
using System.Xml.Linq;
using Jigfdt.Fdt100;
using BelneVel.SignalConnection.Common.HelperClasses;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
  /// <summary>
  ///   Abstract base class for all channel proxy factories.
  /// </summary>
  internal abstract class ChannelProxyFactoryBase : IChannelProxyFactory
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="ChannelProxyFactoryBase"/> class.
    /// </summary>
    /// <param name="dtmProxy">The DtmProxy.</param>
    /// <param name="busCategory">The bus category.</param>
    protected ChannelProxyFactoryBase(IDtmProxy dtmProxy, Guid busCategory)
    {
      this.DtmProxy = dtmProxy;
      this.BusCategory = busCategory;
    }

    /// <summary>
    ///   Gets the bus category.
    /// </summary>
    protected Guid BusCategory
    {
      get;
      private set;
    }

    /// <summary>
    ///   Gets the DTM proxy.
    /// </summary>
    protected IDtmProxy DtmProxy
    {
      get;
      private set;
    }

    /// <summary>
    ///   Gets the channel proxy of a process channel.
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="channelParameters">The channel parameters.</param>
    /// <returns>A channel proxy.</returns>
    public ProcessChannelProxy GetChannelProxy(IFdtChannel channel, XDocument channelParameters)
    {
      var channelElement = channelParameters.GetFdtChannel();
      var channelTypeElement = channelParameters.GetChannelType();

      return this.GetChannelProxy(channel, channelElement, channelTypeElement);
    }

    /// <summary>
    ///   Creates a process channel proxy.
    /// </summary>
    /// <param name="channel">The channel.</param>
    /// <param name="channelElement">The channel element.</param>
    /// <param name="channelTypeElement">The channel type.</param>
    /// <returns>A process channel proxy.</returns>
    protected abstract ProcessChannelProxy GetChannelProxy(IFdtChannel channel, XElement channelElement, XElement channelTypeElement);
  }
}
