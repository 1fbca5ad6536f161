/*
 * Shows one geometric frame as a renamable node with the base icon; it adds no children, so its
 * child list stays the empty one the base class creates.
 */
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  class BaseNode : AbstractTreeItemNode
  {
    #region private field
    private IGeometricFrame geometricFrame;
    #endregion private field

    #region .Ctor

    public BaseNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IGeometricFrame item)
        : base(provider, dragNDropHelper, item)
    {
      geometricFrame = item;
    }

    #endregion .Ctor

    public override object Object
    {
      get { return geometricFrame; }
    }

    public override string DisplayName
    {
      get
      {
        return geometricFrame.DisplayName;
      }
      set
      {
        // Renaming in the tree writes directly to the frame's DisplayName.
        geometricFrame.DisplayName = value;
      }
    }

    public override object Image
    {
      get { return Resources.TreeBase; }
    }

    public override string ImageName
    {
      get
      {
        return "Base";
      }
    }
  }
}
