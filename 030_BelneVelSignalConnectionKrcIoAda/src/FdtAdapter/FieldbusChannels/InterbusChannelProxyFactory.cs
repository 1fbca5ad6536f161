namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;

   using BelneVel.SignalConnection.Common.HelperClasses;

   /// <summary>
   ///    Proxy factory for channels from the Interbus Dtm.
   /// </summary>
   internal class InterbusChannelProxyFactory : ChannelProxyFactory
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="InterbusChannelProxyFactory" /> class.
      /// </summary>
      /// <param name="dtmProxy">The DTM proxy that owns the <see cref="IFdtChannel" />s this proxy factory creates proxies for.</param>
      /// <param name="busCategory">The bus category to which the <see cref="IFdtChannel"/>s belong to.</param>
      public InterbusChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {
      }

      /// <summary>
      /// Channels belong to the master unless the device Dtm's original name starts with "LANDALIA
      /// Slave Proxy"; the comparison uses the current culture.
      /// </summary>
      protected override bool ChannelOwnerIsMaster(IDtmProxy deviceDtm)
      {
         return !deviceDtm.OriginalName.StartsWith("LANDALIA Slave Proxy");
      }

      protected override long GetBitOffset(XElement channelElement)
      {
         return FieldbusHelper.GetInterbusBitOffset(channelElement);
      }
   }
}
