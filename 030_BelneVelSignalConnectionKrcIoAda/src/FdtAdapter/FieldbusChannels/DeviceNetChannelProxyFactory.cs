/*
 * Creates proxies for DeviceNet Dtm channels, using DeviceNet helpers for bit offsets and channel
 * names. A channel is owned by the master when a fixed class id is found two levels up the Dtm
 * tree.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Xaml;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;

   using BelneVel.SignalConnection.Common.HelperClasses;

   internal class DeviceNetChannelProxyFactory : ChannelProxyFactory
   {
      public DeviceNetChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {}

      /// <summary>
      /// Looks at the parent of the device's parent and compares its class id to a fixed id,
      /// ignoring case.
      /// </summary>
      protected override bool ChannelOwnerIsMaster(IDtmProxy deviceDtm)
         => deviceDtm.Parent.Parent.ClassId.Equals("{82F4B5CD-2A22-4B28-94AD-799AC67718F8}", StringComparison.InvariantCultureIgnoreCase);

      protected override long GetBitOffset(XElement channelElement)
         => FieldbusHelper.GetDevicenetBitOffset(channelElement);

      protected override string GetName(XElement channelElement, XElement channelTypeElement)
         => FieldbusHelper.GetDevicenetName(channelElement);
   }
}
