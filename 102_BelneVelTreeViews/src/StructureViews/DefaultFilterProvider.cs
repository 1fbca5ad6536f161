namespace BelneVel.TreeViews.StructureViews
{
  using System.Collections.Generic;
  using Syritia.Components;

  /// <summary>
  /// The filter provider of catalogs without a configured one: no extended filters, every item matches.
  /// </summary>
  public class DefaultFilterProvider : IFilterProvider
  {
    public List<StringFilter> Filters { get; } = new List<StringFilter>();

    public void ConfigureFilters(ISyritiaConfigurationService configurationService)
    {
    }

    public void InitFilterPresets(object context)
    {
    }

    public bool IsMatch(List<StringFilter> filters, object item) => true;
  }
}
