namespace BelneVel.TreeViews.StructureViews
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Syncfusion.Windows.Forms.Tools;

  /// <summary>
  /// Catalog tree of a tab in the add dialog: shows only objects of the types in <see cref="Filter" />.
  /// </summary>
  public class TabTree : CatalogTree
  {
    /// <summary>
    /// The types shown; true marks the structure types (catalogs, folders) that are shown only to
    /// reach the others. Null shows everything.
    /// </summary>
    public Dictionary<Type, bool> Filter { get; set; }

    public bool HasItems => this.rootCatalogItems.Count > 0;

    public void ExpandFirstLevel()
    {
      foreach (var item in this.rootCatalogItems)
      {
        item.Node.Expand();
      }
    }

    internal bool Accepts(object obj) =>
      this.Filter == null || (obj != null && this.Filter.Keys.Any(t => t.IsInstanceOfType(obj)));

    protected override CatalogItem GetCatalogItem(CatalogItem catalogItem) =>
      this.Accepts(catalogItem.OriginalObject) ? catalogItem : null;
  }
}
