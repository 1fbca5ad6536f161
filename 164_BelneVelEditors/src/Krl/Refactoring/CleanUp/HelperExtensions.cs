using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
  /// <summary>
  /// Lookups over declaration lists, shared by rename and clean-up.
  /// </summary>
  public static class HelperExtensions
  {
    /// <summary>
    /// Gets the references, that have a reference to the array declaration
    /// </summary>
    /// <param name="declarationList">The variable declarations.</param>
    /// <param name="name">The name.</param>
    /// <returns>All the id references to the array declarations in the declaration list</returns>
    internal static IEnumerable<IKrlIdentifierReference> GetIdReferencesOfArrayDeclarations(
      [NotNull] this IDeclarationList declarationList, string name)
    {
      // The null checks throw at call time because this method returns a deferred query instead of
      // yielding. The name filter runs only when the result is enumerated.
      if (declarationList == null) throw new ArgumentNullException("declarationList");
      if (name == null) throw new ArgumentNullException("name", "The name can not be null");
      return
        from idRef in declarationList.GetIdReferencesOfArrayDeclarations()
        where name.Equals(idRef.Identifier.Name, StringComparison.OrdinalIgnoreCase)
        select idRef;
    }

    /// <summary>
    /// Gets all id references of array declarations.
    /// </summary>
    /// <param name="declarationList">The declaration list.</param>
    /// <returns>An iterator over all array declarations with reference to a declaration</returns>
    private static IEnumerable<IKrlIdentifierReference> GetIdReferencesOfArrayDeclarations(
      [NotNull] this IDeclarationList declarationList)
    {
      // Only array initialisation entries count, and each yields the reference to the variable it
      // initialises.
      foreach (var arrInit in declarationList.OfType<IKrlArrayInitialization>())
      {
        yield return arrInit.IdentifierReference;
      }
    }
  }
}
