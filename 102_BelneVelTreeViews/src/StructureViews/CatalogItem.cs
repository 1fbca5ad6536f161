namespace BelneVel.TreeViews.StructureViews
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Syncfusion.Windows.Forms.Tools;
  using Syritia.ObjectStoreUI.StructureProvider;

  /// <summary>
  /// One entry of a <see cref="CatalogTree" />: its tree node and its child items, which are all
  /// loaded at once so that the search can filter the whole catalog.
  /// </summary>
  public class CatalogItem
  {
    private readonly IStructureProvider structureProvider;
    private readonly List<CatalogItem> children = new List<CatalogItem>();

    public CatalogItem(CatalogTree tree, CatalogItem parent, object nodeObject, IStructureProvider structureProvider)
    {
      this.structureProvider = structureProvider;
      this.NodeObject = (NodeObject)nodeObject;
      this.OriginalObject = structureProvider.GetObject(nodeObject);
      this.Text = structureProvider.GetDisplayName(nodeObject) ?? string.Empty;
      this.IsFolder = !structureProvider.IsLeaf(nodeObject);
      this.IsVisible = true;
      this.Node = new TreeNodeAdv(this.Text)
      {
        Tag = this,
        HelpText = structureProvider.GetToolTipText(nodeObject),
        Enabled = structureProvider.Enabled(nodeObject),
      };
      int imageIndex = structureProvider.GetImageIndex(nodeObject);
      this.Node.OpenImgIndex = imageIndex;
      this.Node.ClosedImgIndex = imageIndex;
      this.Node.NoChildrenImgIndex = imageIndex;

      foreach (var child in structureProvider.GetChildren(nodeObject))
      {
        if ((tree as TabTree)?.Accepts(structureProvider.GetObject(child)) == false)
        {
          continue;
        }

        this.children.Add(new CatalogItem(tree, this, child, structureProvider));
      }

      this.ShowVisibleChildren();
    }

    public NodeObject NodeObject { get; }

    public object OriginalObject { get; }

    public string Text { get; }

    public bool IsFolder { get; }

    public bool IsVisible { get; private set; }

    public TreeNodeAdv Node { get; }

    /// <summary>This item followed by all its descendants, depth first.</summary>
    public IEnumerable<CatalogItem> GetInstanceAndChilds()
    {
      yield return this;
      foreach (var descendant in this.children.SelectMany(c => c.GetInstanceAndChilds()))
      {
        yield return descendant;
      }
    }

    public void ClearFilter()
    {
      this.IsVisible = true;
      foreach (var child in this.children)
      {
        child.ClearFilter();
      }

      this.ShowVisibleChildren();
    }

    /// <summary>
    /// An item stays visible when its text contains the search text (spaces and case ignored) and
    /// the provider accepts it, or when one of its children stays visible.
    /// </summary>
    public void SetFilter(IFilterProvider filterProvider, List<StringFilter> filters, string searchText)
    {
      bool anyChildVisible = false;
      foreach (var child in this.children)
      {
        child.SetFilter(filterProvider, filters, searchText);
        anyChildVisible |= child.IsVisible;
      }

      bool textMatches = string.IsNullOrEmpty(searchText)
        || this.Text.Replace(" ", string.Empty).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
      bool providerMatches = filterProvider == null || filters.Count == 0 || filterProvider.IsMatch(filters, this.OriginalObject);
      this.IsVisible = anyChildVisible || (textMatches && providerMatches);
      this.ShowVisibleChildren();
    }

    private void ShowVisibleChildren()
    {
      this.Node.Nodes.Clear();
      foreach (var child in this.children.Where(c => c.IsVisible))
      {
        this.Node.Nodes.Add(child.Node);
      }
    }
  }
}
