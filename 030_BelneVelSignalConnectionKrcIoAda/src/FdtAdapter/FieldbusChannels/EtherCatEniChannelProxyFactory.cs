/*
 * Creates proxies for EtherCAT ENI channels, changing only the bit offset, which is read from the
 * channel element.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;

   using Common.HelperClasses;

   internal class EtherCatEniChannelProxyFactory : ChannelProxyFactory
   {
      public EtherCatEniChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {
      }

      protected override long GetBitOffset(XElement channelElement)
         => FieldbusHelper.GetEtherCatEniBitOffset(channelElement);
   }
}
