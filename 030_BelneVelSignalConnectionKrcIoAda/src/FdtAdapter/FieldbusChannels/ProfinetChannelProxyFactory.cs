namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;
   using Syritia.SignalConnection;

   using Jigfdt.Fdt100;

   using BelneVel.Dtms.Base.Base;
   using BelneVel.SignalConnection.Common.HelperClasses;

   /// <summary>
   ///    Proxy factory for channels from the PROFINET Dtm.
   /// </summary>
   internal class ProfinetChannelProxyFactory : ChannelProxyFactoryBase
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="ProfinetChannelProxyFactory" /> class.
      /// </summary>
      /// <param name="dtmProxy">The DTM proxy that owns the <see cref="IFdtChannel" />s this proxy factory creates proxies for.</param>
      /// <param name="busCategory">The bus category to which the <see cref="IFdtChannel"/>s belong to.</param>
      public ProfinetChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {
      }

      /// <summary>
      /// Builds the proxy directly instead of through the offset and name overrides; the value
      /// before the master flag is always 0 here.
      /// </summary>
      protected override ProcessChannelProxy GetChannelProxy(IFdtChannel channel, XElement channelElement, XElement channelTypeElement)
      {
         var result = new ProcessChannelProxy(
            this.DtmProxy, 
            channel, 
            this.BusCategory, 
            FieldbusHelper.GetProfinetBitOffset(channelElement), 
            FieldbusHelper.GetName(channelTypeElement), 
            FieldbusHelper.GetIoType(channelElement), 
            FieldbusHelper.GetDataType(channelElement),
            FieldbusHelper.GetBitLength(channelElement),
            0,
            ChannelOwnerIsMaster(this.DtmProxy));
         // The description is set only when the channel is a ChannelBase; otherwise it stays null.
         result.Description = (channel as ChannelBase)?.TextDescription;

         return result;
      }

      /// <summary>
      /// Every device Dtm counts as master unless its class id equals this one, compared
      /// case-insensitively.
      /// </summary>
      private static bool ChannelOwnerIsMaster(IProjectNode deviceDtm)
         => !deviceDtm.ClassId.Equals("{7CC21B3C-AA89-4AE1-B4EF-730214B574DE}", StringComparison.InvariantCultureIgnoreCase);
   }
}
