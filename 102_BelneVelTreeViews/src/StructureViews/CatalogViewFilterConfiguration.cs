namespace BelneVel.TreeViews.StructureViews
{
  using System;

  /// <summary>
  /// One entry of the catalog view filter configuration section: the catalog it applies to and the
  /// assembly-qualified type name of its <see cref="IFilterProvider" />.
  /// </summary>
  [Serializable]
  public class CatalogViewFilterConfiguration
  {
    public string CatalogName { get; set; }

    public string FilterProvider { get; set; }
  }
}
