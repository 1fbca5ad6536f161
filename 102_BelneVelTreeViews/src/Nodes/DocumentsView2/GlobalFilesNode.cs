/*
 * Shows the cell's global external files as an archive root with a fixed name, icon and tooltip
 * from resources; it cannot be renamed, deleted or copied, and everything else comes from
 * ArchiveRootNode.
 */
namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStoreUI.StructureProvider;
  using BelneVel.Atoms.Device;
  
  internal class GlobalFilesNode : ArchiveRootNode
  {
    internal GlobalFilesNode(IDomainObjectList<IExternalFile> externalFiles, NodeObject parentNode)
      : base(externalFiles, parentNode)
    {
    }

    public override bool AllowRename
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Only a getter is given, so the name always comes from resources and never from the context
    /// object.
    /// </summary>
    public override string DisplayName
    {
      get
      {
        return Resources.GlobalFilesName;
      }
    }

    public override object Image
    {
      get
      {
        return Resources.GlobalFilesIcon;
      }
    }

    public override string ImageName
    {
      get
      {
        return "Resources.GlobalFilesIcon";
      }
    }

    public override string ToolTipText
    {
      get
      {
        return Resources.GlobalFilesToolTip;
      }
    }

    public override bool CanDelete()
    {
      return false;
    }

    public override bool CanCopy()
    {
      return false;
    }
  }
}
