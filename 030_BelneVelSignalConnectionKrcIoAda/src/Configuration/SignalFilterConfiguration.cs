/*
 * Maps an XML Filter element carrying product and vendor identifiers as text, and turns them into
 * numbers. Text starting with "0x" or "#x", in any letter case, is read as hexadecimal, and other
 * text as decimal.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Configuration
{
   using System;
   using System.Globalization;
   using System.Xml.Serialization;

   using Syritia.Components;

   [XmlRoot("Filter")]
   public class SignalFilterConfiguration : SyritiaComponentConfigurationListItem
   {
      [XmlAttribute("ProductId")]
      public string ProductCode { get; set; }

      [XmlAttribute("VendorId")]
      public string VendorCode { get; set; }

      internal uint GetProductId()
      {
         return ConvertToUInt(this.ProductCode);
      }

      internal uint GetVendorId()
      {
         return ConvertToUInt(this.VendorCode);
      }

      private static uint ConvertToUInt(string value)
      {
         if (value == null)
         {
            // A missing attribute is reported as a format error, the same kind of exception
            // uint.Parse raises for bad text.
            throw new FormatException();
         }

         string trimmed = value.Trim();
         if (trimmed.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ||
             trimmed.StartsWith("#x", StringComparison.OrdinalIgnoreCase))
         {
            // The two-character prefix is removed after trimming, so " 0x1F " becomes "1F" and
            // gives 31.
            return uint.Parse(trimmed.Substring(2), NumberStyles.HexNumber);
         }
         else
         {
            return uint.Parse(trimmed);
         }
      }
   }
}
