/*
 * Holds the constructor and property selection strategies used when the container builds objects,
 * creating a default for each on first read.
 */
#region Using Directives

using BelneVel.ProjectAnalysis.Ioc.Strategies;

#endregion

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Options for building a object / automatically selecting the constructor
  /// </summary>
  public class ContainerOptions
  {
    #region Public Properties

    public ConstructorSelectionStrategy ConstructorSelectionStrategy
    {
      get
      {
        // Assigning null is allowed: the next read creates a fresh CombinedSelectionStrategy.
        return constructorSelectionStrategy
          ?? (constructorSelectionStrategy = new CombinedSelectionStrategy());
      }

      set
      {
        constructorSelectionStrategy = value;
      }
    }

    public PropertySelectionStrategy PropertySelectionStrategy
    {
      get
      {
        // The default injects only dependency-marked properties with a public setter, and null is
        // handled the same way as for the constructor strategy.
        return propertySelectionStrategy
               ?? (propertySelectionStrategy = new AttributePropertySelectionStrategy(false));
      }

      set
      {
        propertySelectionStrategy = value;
      }
    }

    #endregion Public Properties

    #region Private Members

    private ConstructorSelectionStrategy constructorSelectionStrategy;

    private PropertySelectionStrategy propertySelectionStrategy;

    #endregion Private Members
  }
}
