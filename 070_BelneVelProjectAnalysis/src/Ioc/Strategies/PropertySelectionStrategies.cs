/*
 * Offers two shared AttributePropertySelectionStrategy instances, one that requires a public
 * setter and one that does not.
 */
namespace BelneVel.ProjectAnalysis.Ioc.Strategies
{
  public class PropertySelectionStrategies
  {
    #region Public Properties

    /// <summary>
    /// Returns the same instance on every read; the strategy keeps no state beyond its constructor
    /// flag.
    /// </summary>
    public static AttributePropertySelectionStrategy OnlyPublicWithDepencencyAttribute
    {
      get
      {
        return publicWithAttribute;
      }
    }

    public static AttributePropertySelectionStrategy AllWithDepencencyAttribute
    {
      get
      {
        return allWithAttribute;
      }
    }

    #endregion Public Properties

    #region Private Members

    private static readonly AttributePropertySelectionStrategy publicWithAttribute
                               = new AttributePropertySelectionStrategy(false);

    private static readonly AttributePropertySelectionStrategy allWithAttribute
                               = new AttributePropertySelectionStrategy(true);

    #endregion Private Members
  }
}
