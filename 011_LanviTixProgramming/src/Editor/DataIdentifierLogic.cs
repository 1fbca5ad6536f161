/*
 * Turns a KRL syntax node, or a line and column in a parsed file, into a DataIdentifier made of a
 * name and a path. A reference whose declaration resolves takes its path from the declaring
 * module. A name written in a variable declaration takes its path from its own module. Anything
 * else yields no identifier.
 */
namespace LanviTix.Programming.Editor
{
   using System;

   using BelneVel.Krl2.Contracts;
   using BelneVel.Krl2.Interfaces;
   using BelneVel.Krl2.ObjectModel;

   internal static class DataIdentifierLogic
   {
      /// <summary>
      /// Filled with a module name: module "MOD" gives "/R1/MOD", and with name "A[]" FullName then
      /// reads "/R1/MOD/A[]".
      /// </summary>
      public const string PathFormat = "/R1/{0}";

      public static bool TryGetIdentifier(IKrlFile file, int line, int column, out DataIdentifier identifier)
      {
         // Any exception from the position lookup counts as "nothing here" and is not passed on.
         IKrlNode element;
         try
         {
            element = file.GetElementAt(line, column);
         }
         catch (Exception)
         {
            identifier = null;
            return false;
         }

         if (element == null)
         {
            identifier = null;
            return false;
         }

         return TryGetIdentifier(element, out identifier);
      }

      /// <summary>
      /// Runs the same check as TryGetIdentifier and throws away the identifier it finds.
      /// </summary>
      public static bool HasIdentifier(IKrlFile file, int line, int column)
      {
         DataIdentifier dataIdentifier;
         return TryGetIdentifier(file, line, column, out dataIdentifier);
      }

      public static bool TryGetIdentifier(IKrlNode element, out DataIdentifier identifier)
      {
         // A reference whose declaration cannot be resolved falls through to the declaration check
         // below.
         var reference = element as IKrlIdentifierReference;

         if (reference != null)
         {
            IKrlDeclaration declaration = reference.GetDeclaration();

            if (declaration != null)
            {
               identifier = new DataIdentifier(GetReferenceName(reference), GetReferencePath(declaration));
               return true;
            }
         }

         // Only an identifier whose direct parent is the variable declaration counts, that is, the
         // declared name itself.
         var id = element as IKrlIdentifier;

         if (id != null &&
             element.Parent is IVariableDeclaration)
         {
            identifier = new DataIdentifier(GetNameFromId(id), string.Format(PathFormat, id.Module.Name));
            return true;
         }

         identifier = null;
         return false;
      }

      private static string GetReferencePath(IKrlDeclaration declaration)
      {
         // A declaration in a module of type Sample gets an empty path, so FullName is then just
         // the name.
         if (declaration.Module.ModuleType != ModuleType.Sample)
         {
            return string.Format(PathFormat, declaration.Module.Name);
         }

         return string.Empty;
      }

      /// <summary>
      /// Keeps only the number of dimensions, using Count - 1 commas: one index gives "A[]" and
      /// three give "A[,,]". Without an indexer the bare name is returned.
      /// </summary>
      private static string GetNameFromId(IKrlIdentifier id)
      {
         if (id.HasIndexer())
         {
            if (id.Indices.Count == 1)
            {
               return id.Name + "[]";
            }

            if (id.Indices.Count > 1)
            {
               string commas = new string(',', id.Indices.Count - 1);
               return id.Name + "[" + commas + "]";
            }
         }
         return id.Name;
      }

      private static string GetReferenceName(IKrlIdentifierReference reference)
      {
         // An indexed reference keeps its full KRL text, indices included, instead of the bare
         // name.
         if (reference.Indices.Count > 0)
         {
            return reference.ToKrl();
         }
         return reference.Name;
      }
   }
}
