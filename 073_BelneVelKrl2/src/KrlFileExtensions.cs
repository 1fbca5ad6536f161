using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   public static class KrlFileExtensions
   {
      /// <summary>
      /// Gets meta info about the file.
      /// </summary>
      /// <param name="krlFile">a <see cref="IKrlFile"/> instance</param>
      /// <returns>a <see cref="FileProperties" /> instance</returns>
      internal static FileProperties GetFileProperties(this IKrlFile krlFile)
      {
         // A null file yields the empty properties instead of throwing, unlike the other helpers
         // here.
         if (krlFile == null)
            return FileProperties.Empty;

         // The properties are built once per model and then served from the cache under this key.
         return krlFile.GetOrAddCachedValueFromModel("FileProperties", () => FileProperties.FromFile(krlFile));
      }

      /// <summary>
      /// Gets the id-references.
      /// </summary>
      /// <param name="sourceFile">A <see cref="ISourceFile">source file</see>.</param>
      /// <returns>An enumeration of <see cref="IKrlIdentifierReference">id-references</see>.</returns>
      public static IEnumerable<IKrlIdentifierReference> GetIdReferences(this ISourceFile sourceFile)
      {
         if (sourceFile == null)
            throw new ArgumentNullException("sourceFile");

         return from function in sourceFile.GetFunctions() 
                from reference in function.GetIdReferences()
                 select reference;
      }

      /// <summary>
      /// Gets the 'access'-header.
      /// </summary>
      public static IKrlFileHeaderAccess GetAccessHeader(this IKrlFile file)
      {
         if (file == null)
            throw new ArgumentNullException("file");

         return (from h in file.OfType<IKrlFileHeaderAccess>() 
                 select h).FirstOrDefault();
      }

      /// <summary>
      /// gets a value indicating whether a program is hidden.
      /// </summary>
      /// <param name="file">a file object</param>
      public static bool IsHidden(this IKrlFile file)
      {
         if (file == null)
            throw new ArgumentNullException("file");

         // Walks the file parts in order; only the leading run of headers is inspected, and the
         // first non-header part ends the scan.
         foreach (var filePart in file)
         {
            if (filePart is IKrlFileHeader)
            {
               var accessHeader = filePart as IKrlFileHeaderAccess;
               // A leading access header whose value contains "V" (ordinal, case-sensitive) marks
               // the program as visible; any other access value, or other header kinds, keep the
               // scan going.
               if (accessHeader != null && accessHeader.Value != null && accessHeader.Value.Contains("V"))
                  return false;

               continue;
            }

            // Reaching code or declarations before any visible access header counts as hidden,
            // even if such a header follows later.
            return true; // seems to be a rare case - headers may occur after first declared line of code or a declaration block - so propably its a hidden file
         }
         // An empty file, or one made only of headers without a visible access value, is hidden.
         return true;
      }

      /// <summary>
      /// Gets a specified parameter defined in the header of a <see cref="IKrlFile"/> or returns null.
      /// </summary>
      /// <param name="file">The <see cref="IKrlFile">file</see>.</param>
      /// <param name="name">The name of the parameter.</param>
      /// <returns>The parameter or null.</returns>
      public static IKrlFileHeaderParameter GetParameter(this IKrlFile file, string name)
      {
         if(file == null)
            throw new ArgumentNullException("file");

         if(name == null)
            throw new ArgumentNullException("name");

         // Only the key is trimmed (spaces and tabs) and compared ignoring case; the given name is
         // used as is, so a name with padding never matches. The first match in file order wins.
         foreach (var parameter in from header in file.OfType<FileHeaderParameter>() let key = header.Key.Trim(' ', '\t') where name.Equals(key, StringComparison.OrdinalIgnoreCase) select header)
            return parameter;

         return null;
      }
   }
}
