/*
 * Creates proxies for EtherCAT Dtm channels, taking bit offsets and names from the Dtm's EtherCAT
 * parameter XML. Every call to GetBitOffset or GetName parses that XML again through
 * GetEtherCatParameters.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
   using System;
   using System.Linq;
   using System.Xml.Linq;

   using Syritia.Fdt.Container;

   using BelneVel.SignalConnection.Common.HelperClasses;

   /// <summary>
   ///    Proxy factory for channels from the EtherCat Dtm.
   /// </summary>
   internal class EtherCatChannelProxyFactory : ChannelProxyFactory
   {
      private readonly IDtmProxy dtmProxy;

      /// <summary>
      /// Holds the result of the latest parse; GetEtherCatParameters overwrites it on each call
      /// instead of reusing it.
      /// </summary>
      private XElement etherCatParameters;

      public EtherCatChannelProxyFactory(IDtmProxy dtmProxy, Guid busCategory)
         : base(dtmProxy, busCategory)
      {
         this.dtmProxy = dtmProxy;
      }

      /// <summary>
      ///    Retrieves the bit offset from a channel element.
      /// </summary>
      /// <param name="channelElement">The channel element.</param>
      protected override long GetBitOffset(XElement channelElement)
      {
         XElement etherCatParameters = this.GetEtherCatParameters();

         uint[] txAddresses = FieldbusHelper.GetTxPdoBitAddresses(etherCatParameters);
         uint[] rxAddresses = FieldbusHelper.GetRxPdoBitAddresses(etherCatParameters);
         // The channel's offset is resolved against the transmit and receive PDO bit-address
         // tables taken from the parameters.
         return FieldbusHelper.GetEtherCatAddress(channelElement, txAddresses, rxAddresses);
      }

      /// <summary>
      ///    Retrieves the channel name from a channel element and a channel type element.
      /// </summary>
      /// <param name="channelElement">The channel element.</param>
      /// <param name="channelTypeElement">The channel type element.</param>
      protected override string GetName(XElement channelElement, XElement channelTypeElement)
      {
         XElement pdoRef = FieldbusHelper.GetPdoRef(channelElement);

         // A TxPdoRef reference selects the TxPdoList, and any other reference element selects the
         // RxPdoList.
         string rootElementName = pdoRef.Name.LocalName == "TxPdoRef" ? "{x-schema:FDTEtherCATParameterSchema.xml}TxPdoList" : "{x-schema:FDTEtherCATParameterSchema.xml}RxPdoList";

         var etherCatParameters = this.GetEtherCatParameters();
         XElement pdoList = etherCatParameters.Element(rootElementName);

         // The index attribute is used as a position in the list of Pdo elements, not matched
         // against any attribute.
         var pdoIndex = ushort.Parse(pdoRef.Attribute("{x-schema:FDTDataTypesSchema.xml}index").Value);
         var pdos = pdoList.Elements("{x-schema:FDTEtherCATParameterSchema.xml}Pdo").ToList();
         if (!pdos.Any())
         {
            // An empty PDO list gives an empty name instead of indexing into it.
            return string.Empty;
         }

         // The result is the PDO name and the channel type name joined by a dot; for example, PDO
         // "Inputs" and type "Bit0" give "Inputs.Bit0".
         return pdos.ElementAt(pdoIndex).Attribute("{x-schema:FDTDataTypesSchema.xml}name").Value + "." + FieldbusHelper.GetName(channelTypeElement);
      }

      private XElement GetEtherCatParameters()
      {
         XDocument parametersRoot = FieldbusHelper.ParseParameters(this.dtmProxy);
         this.etherCatParameters = FieldbusHelper.GetEtherCatParameters(parametersRoot);

         return this.etherCatParameters;
      }
   }
}
