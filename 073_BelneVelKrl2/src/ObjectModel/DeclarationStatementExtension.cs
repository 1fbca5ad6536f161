using BelneVel.Krl2.Contracts;
using System;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///   Provides extension method for declaration statements.
  /// </summary>
  public static class DeclarationStatementExtension
  {
    /// <summary>
    ///   Found the previous statement of a given type, meeting the given condition.
    /// </summary>
    /// <typeparam name="T">The statement type of interest.</typeparam>
    /// <param name="statement">The statement that is used to find the specific previous statement.</param>
    /// <param name="condition">The condition that must be met.</param>
    /// <returns>
    ///   The found statement of the given type that meet the given condition, otherwise <see langword="null" />/
    ///   <see langword="String.empty" />.
    /// </returns>
    public static T GetPreviousStatement<T>(this IKrlStatement statement, Func<T, bool> condition) where T : class, IKrlStatement
    {
      // The search moves back through Previous links one matching statement at a time, and returns
      // null if it reaches the start without a match.
      var previousStatement = GetPreviousStatement<T>(statement);
      if (previousStatement != null)
      {
        if (!condition(previousStatement))
        {
          return GetPreviousStatement<T>(previousStatement, condition);
        }

        return previousStatement;
      }

      return null;
    }

    /// <summary>
    ///   Found the previous statement of a given type.
    /// </summary>
    /// <typeparam name="T">The statement type of interest.</typeparam>
    /// <param name="statement">The statement that is used to find the specific previous statement.</param>
    /// <returns>The found statement of the given type otherwise <see langword="null" />/<see langword="String.empty" />.</returns>
    public static T GetPreviousStatement<T>(this IKrlStatement statement) where T : class, IKrlStatement
    {
      if (statement.Previous == null)
      {
        return null;
      }

      // A previous statement of another type is skipped and the search goes on recursively, so a
      // very long chain means deep recursion.
      var retVal = statement.Previous as T;
      if (retVal == null)
      {
        retVal = GetPreviousStatement<T>(statement.Previous);
      }

      return retVal;
    }

  }
}
