namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;

   using BelneVel.SignalConnection.Common.HelperClasses;

   /// <summary>
   ///    Proxy factory for channels from the DeviceIO Dtm.
   /// </summary>
   internal class DeviceIOChannelProxyFactory : ChannelProxyFactory
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="DeviceIOChannelProxyFactory" /> class.
      /// </summary>
      /// <param name="dtmProxy">The DTM proxy that owns the <see cref="IFdtChannel" />s this proxy factory creates proxies for.</param>
      /// <param name="busCategory">The bus category to which the <see cref="IFdtChannel"/>s belong to.</param>
      public DeviceIOChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {
      }

      /// <summary>
      /// Bit offset as read by the DeviceIO helper from the channel element.
      /// </summary>
      protected override long GetBitOffset(XElement channelElement)
      {
         return FieldbusHelper.GetDevIOBitOffset(channelElement);
      }
   }
}
