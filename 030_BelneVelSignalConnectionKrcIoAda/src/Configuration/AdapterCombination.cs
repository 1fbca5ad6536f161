namespace BelneVel.SignalConnection.KrcIoAdapter.Configuration
{
   using System.Collections.ObjectModel;
   using System.Xml.Serialization;

   using Syritia.Components;

   using BelneVel.SignalConnection.Common.Configuration;

   /// <summary>
   /// One allowed combination of two signal providers and the products it applies to, serialized as
   /// a Combination element.
   /// </summary>
   [XmlRoot("Combination")]
   public class AdapterCombination : SyritiaComponentConfigurationListItem
   {
      /// <summary>
      ///    Gets or sets the name of the first provider.<br />
      ///    The provider with a lower ranking (i.e. major Dtm with the same bus as the port not in use) is called SignalProvider1.
      /// </summary>
      /// <value>
      ///    The first provider.
      /// </value>
      [XmlAttribute("SignalProvider1")]
      public string SignalProvider1 { get; set; }

      /// <summary>
      ///    Gets or sets the name of the second provider.<br />
      ///    The provider with a higher ranking (i.e. major Dtm with the same bus as the port in use) is called SignalProvider2.
      /// </summary>
      /// <value>
      ///    The second provider.
      /// </value>
      [XmlAttribute("SignalProvider2")]
      public string SignalProvider2 { get; set; }

      /// <summary>
      /// Serialized as Product items; may be null when the element is absent.
      /// </summary>
      [XmlArrayItem("Product")]
      public Collection<Product> Products { get; set; }
   }
}
