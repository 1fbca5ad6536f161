/*
 * Holds adapter limits read from the XML attributes of the KrcIoAdapterConfiguration element. The
 * two limits with setters refuse zero, while their getters still allow zero because the backing
 * fields start at 0 until something is assigned. The EtherCAT swapping count is an auto-property
 * with no range check.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Configuration
{
   using System;
   using System.ComponentModel;
   using System.Xml.Serialization;

   using Syritia.Components;

   using BelneVel.CoreUtil.Attributes;

   [XmlRoot("KrcIoAdapterConfiguration")]
   public class KrcIoAdapterConfiguration : SyritiaComponentConfiguration
   {
      private uint maximumNumberOfCrossLinkedIos;

      private uint maximumNumberOfConnectedKrcMpVariables;

      [UseAsMockUp]
      public KrcIoAdapterConfiguration()
      {
      }

      [Description("Defines, how many IOs can be crosslinked within the KRC")]
      [XmlAttribute("maximumNumberOfCrossLinkedIos")]
      public uint MaximumNumberOfCrossLinkedIos
      {
         // Zero here means the value was never set, because the setter below throws for zero.
         [return: CanBeZero]
         get
         {
            return this.maximumNumberOfCrossLinkedIos;
         }

         set
         {
            // The type is uint, so the only value this rejects is 0.
            if (value < 1)
            {
               throw new ArgumentException("value must be positive");
            }

            this.maximumNumberOfCrossLinkedIos = value;
         }
      }

      [Description("Defines, the maximum number of connected KRC/MP variables")]
      [XmlAttribute("maximumNumberOfConnectedKrcMpVariables")]
      public uint MaximumNumberOfConnectedKrcMpVariables
      {
         [return: CanBeZero]
         get
         {
            return this.maximumNumberOfConnectedKrcMpVariables;
         }

         set
         {
            if (value < 1)
            {
               throw new ArgumentException("value must be positive");
            }

            this.maximumNumberOfConnectedKrcMpVariables = value;
         }
      }

      /// <summary>
      /// Unlike the two limits above, any uint, including 0, is accepted.
      /// </summary>
      [XmlAttribute("maximumNumberOfEtherCatSwappings")]
      public uint MaximumNumberOfEtherCatSwappings { [return: CanBeZero] get; set; }
   }
}
