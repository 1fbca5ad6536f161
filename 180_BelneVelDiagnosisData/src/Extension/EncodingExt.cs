using System.Text;

namespace BelneVel.DiagnosisData.Extension {
   public static class EncodingExt {

      /// <summary>Returns the given string unchanged.</summary>
      /// <param name="encodingStr">Encodings string.</param>
      /// <returns>The given string.</returns>
      public static string EncodingString(this string encodingStr) {

         // Null input gives null output, so DeviceName can be null.
         return encodingStr;
      }

      /// <summary>
      ///    Converts from UTF-8 to Windows-1252. Windows-1252 is a
      ///    Windows variant of ISO-8859-1. The character sets are identical, except the range 128th to
      ///    159th (hex 0x80-0x9f), which is unused in ISO-8859-1, but used in Windows-1252 to put
      ///    additional characters in general use.
      /// </summary>
      /// <param name="encodingStr">The encoding string.</param>
      /// <returns>System.String.</returns>
      private static string ConvertUtf8ToWind1252(string encodingStr) {
         // Both helpers return null for null input rather than throwing.
         if (encodingStr == null) {
            return null;
         }

         // Code page 1252 is built into .NET Framework, so no encoding provider needs to be
         // registered.
         var wind1252 = Encoding.GetEncoding(1252);
         var utf8 = Encoding.UTF8;

         var encodedStringBytes = utf8.GetBytes(encodingStr);
         var convertedByte = Encoding.Convert(utf8, wind1252, encodedStringBytes);

         return utf8.GetString(convertedByte);
      }

      /// <summary>
      ///    Converts from Windows-1252 to UTF-8. Windows-1252 is a
      ///    Windows variant of ISO-8859-1. The character sets are identical, except the range 128th to
      ///    159th (hex 0x80-0x9f), which is unused in ISO-8859-1, but used in Windows-1252 to put
      ///    additional characters in general use.
      /// </summary>
      /// <param name="encodingStr">The encoding string.</param>
      /// <returns>System.String.</returns>
      private static string ConvertWind1252ToUtf8(string encodingStr) {
         if (encodingStr == null)
         {
            return null;
         }

         var wind1252 = Encoding.GetEncoding(1252);
         var utf8 = Encoding.UTF8;

         var encodedStringBytes = wind1252.GetBytes(encodingStr);
         var convertedByte = Encoding.Convert(wind1252, utf8, encodedStringBytes);

         return utf8.GetString(convertedByte);
      }
   }
}
