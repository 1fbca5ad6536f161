/*
 * Creates channel proxies that get their bit offset from the programmable-focusing helper and
 * otherwise follow the base factory.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;

   using BelneVel.SignalConnection.Common.HelperClasses;

   internal class ProgrammableChannelProxyFactory : ChannelProxyFactory
   {
      public ProgrammableChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {}

      protected override long GetBitOffset(XElement channelElement)
         => FieldbusHelper.GetProgrammableFocusingBitOffset(channelElement);
   }
}
