using System;
using System.IO;
using System.Text.RegularExpressions;


namespace BelneVel.Krl2.Contracts
{
   /// <summary>
   ///    Defines arguments used for specifying whether a file wants to define it's <c>KRL-Model-Imports</c>
   ///    block itself or if it should be automatically added if needed.
   /// </summary>
   public class KrlModelIgnoreParameter
   {
      /// <summary>
      ///    Regex expression to identify the <c>KRL_MODEL_IGNORE</c> parameter.
      /// </summary>
      public static readonly Regex KrlModelIgnoreRegex =
         new Regex(@"&PARAM\s+KRL_MODEL_IGNORE\s*=\s*(?<Value>TRUE|FALSE)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

      /// <summary>
      /// Value is null only when the captured text fails to parse; the regex admits only TRUE or
      /// FALSE in any case, and bool.TryParse accepts both.
      /// </summary>
      private KrlModelIgnoreParameter(bool? value, int lineNumber)
      {
         this.Value = value;
         this.LineNumber = lineNumber;
      }

      /// <summary>
      ///    Gets the line number of the declaration in the file. The line numbers are one based.
      /// </summary>
      public int LineNumber { get; }

      /// <summary>
      ///    Gets the value of the variable.
      /// </summary>
      public bool? Value { get; }

      /// <summary>
      ///    Checks if the <c>.dat</c> module is marked as ignored by any means.
      /// </summary>
      /// <param name="fileContent">The text content of the .dat file to check.</param>
      /// <returns><c>true</c> if the module should be ignored, otherwise <c>false</c>.</returns>
      public static bool ModuleIgnored(string fileContent)
      {
         if (fileContent == null)
         {
            throw new ArgumentNullException(nameof(fileContent));
         }

         // A module counts as ignored only when the flag is found in the header and set to TRUE.
         return TryGetKrlModelIgnoreParameter(fileContent, out KrlModelIgnoreParameter parameter) &&
                parameter.ModuleIgnored();
      }

      /// <summary>
      ///    Checks if the <c>.dat</c> module is marked as ignored by any means.
      /// </summary>
      /// <param name="stream">
      ///    The stream of the file to read the content from. It is read from its current position.
      /// </param>
      /// <returns><c>true</c> if the module should be ignored, otherwise <c>false</c>.</returns>
      public static bool ModuleIgnored(Stream stream)
      {
         if (stream == null)
         {
            throw new ArgumentNullException(nameof(stream));
         }

         // The stream is wrapped in a StreamReader that is disposed, which closes the caller's
         // stream.
         return TryGetKrlModelIgnoreParameter(stream, out KrlModelIgnoreParameter parameter) &&
                parameter.ModuleIgnored();
      }

      /// <summary>
      ///    Checks if the <c>.dat</c> module is marked as ignored by any means.
      /// </summary>
      /// <param name="reader">The text reader to read and check from. It is <b>not</b> reset!</param>
      /// <returns><c>true</c> if the module should be ignored, otherwise <c>false</c>.</returns>
      public static bool ModuleIgnored(TextReader reader)
      {
         if (reader == null)
         {
            throw new ArgumentNullException(nameof(reader));
         }

         // The reader is left just past the last line read.
         return TryGetKrlModelIgnoreParameter(reader, out KrlModelIgnoreParameter parameter) &&
                parameter.ModuleIgnored();
      }

      /// <summary>
      ///    Determines whether the <c>KRL_MODEL_IGNORE</c> parameter is contained in the specified <c>.dat</c> file content.
      /// </summary>
      /// <param name="fileContent">The text content of the .dat file to check.</param>
      /// <param name="parameter">The value of the variable if any defined. </param>
      /// <returns>
      ///    <c>true</c> if the parameter could be read; otherwise, <c>false</c>.
      /// </returns>
      public static bool TryGetKrlModelIgnoreParameter(string fileContent, out KrlModelIgnoreParameter parameter)
      {
         // The string reader is disposed here, and the content string is not changed.
         using (StringReader reader = new StringReader(fileContent))
         {
            return TryGetKrlModelIgnoreParameter(reader, out parameter);
         }
      }

      /// <summary>
      ///    Determines whether the <c>KRL_MODEL_IGNORE</c> parameter is contained in the specified the specified reader in the
      ///    file headers.
      /// </summary>
      /// <param name="reader">The text reader to read and check from. It is <b>not</b> reset!</param>
      /// <param name="parameter">The value of the variable if any defined. </param>
      /// <returns>
      ///    <c>true</c> if the parameter could be read; otherwise, <c>false</c>.
      /// </returns>
      public static bool TryGetKrlModelIgnoreParameter(TextReader reader, out KrlModelIgnoreParameter parameter)
      {
         if (reader == null)
         {
            throw new ArgumentNullException(nameof(reader));
         }

         // Line numbers are one-based and counted from the reader's current position, not from the
         // start of the file.
         int lineNumber = 1;
         string line = reader.ReadLine();
         while (line != null)
         {
            // Leading whitespace is allowed. Scanning stops at the first line that doesn't start
            // with "&", an empty line included, so a flag after the header is never seen.
            line = line.TrimStart();
            if (!line.StartsWith("&"))
            {
               // Reach first none header line, so give up!
               parameter = null;
               return false;
            }

            // The match isn't anchored, so the flag may appear anywhere on a header line; the
            // first matching line wins, e.g. "&PARAM KRL_MODEL_IGNORE = true" on line 3 gives
            // LineNumber 3.
            Match matchParam = KrlModelIgnoreRegex.Match(line);

            if (matchParam.Success)
            {
               bool? value = default(bool?);
               if (bool.TryParse(matchParam.Groups["Value"].Value, out bool parsedValue))
               {
                  value = parsedValue;
               }

               parameter = new KrlModelIgnoreParameter(value, lineNumber);
               return true;
            }

            // The count moves on only together with a new line, so it always names the line just
            // read.
            line = reader.ReadLine();
            lineNumber++;
         }

         parameter = null;
         return false;
      }

      /// <summary>
      ///    Determines whether the <c>KRL_MODEL_IGNORE</c> parameter is contained in the specified the specified reader in the
      ///    file headers.
      /// </summary>
      /// <param name="fileStream">The stream of the file to read the content from.</param>
      /// <param name="parameter">The value of the variable if any defined. </param>
      /// <returns>
      ///    <c>true</c> if the parameter could be read; otherwise, <c>false</c>.
      /// </returns>
      /// <remarks>The stream has to be reset before.</remarks>
      public static bool TryGetKrlModelIgnoreParameter(Stream fileStream, out KrlModelIgnoreParameter parameter)
      {
         if (fileStream == null)
         {
            throw new ArgumentNullException(nameof(fileStream));
         }

         // Disposing the StreamReader also closes fileStream, so the caller can't reuse it after
         // this call.
         using (StreamReader reader = new StreamReader(fileStream))
         {
            return TryGetKrlModelIgnoreParameter(reader, out parameter);
         }
      }

      /// <summary>
      ///    Checks if the <c>.dat</c> module is marked as ignored by any means.
      /// </summary>
      /// <returns><c>true</c> if the module should be ignored, otherwise <c>false</c>.</returns>
      public bool ModuleIgnored()
      {
         // Parsed instances always have LineNumber of at least 1. A null Value counts as not
         // ignored.
         return this.LineNumber > 0 && this.Value.GetValueOrDefault();
      }
   }
}
