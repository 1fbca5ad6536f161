namespace BelneVel.TreeViews.StructureViews
{
  using System.Collections.Generic;
  using Syritia.Components;

  /// <summary>
  /// This interface describes all methods that are needed to set filters to select the catalog tree items.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The CatalogWindow is refreshing the GUI after the selection of a filter.
  /// It calls the   <see cref="IsMatch"/> method on all data objects in the tree.
  /// This method do any filter action. Note the method <see cref="BelneVel.TreeViews.Nodes.ILandaliaTreeBaseNode"/>
  /// isMatch for easy filter action.
  /// </para>
  /// </remarks>
  public interface IFilterProvider
  {
    /// <summary>
    /// Filters currently offered for the catalog tree.
    /// </summary>
    List<StringFilter> Filters { get; }

    /// <summary>
    /// Sets up the available filters from configuration.
    /// </summary>
    void ConfigureFilters(ISyritiaConfigurationService configurationService);

    void InitFilterPresets(object context);

    /// <summary>
    /// Returns true when the item passes the given filters and should stay visible.
    /// </summary>
    bool IsMatch(List<StringFilter> filters, object item);
  }
}
