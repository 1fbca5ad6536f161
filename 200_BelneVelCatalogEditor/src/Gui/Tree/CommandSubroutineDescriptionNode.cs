/*
 * Shows a command subroutine description as a renamable node with a fixed icon and the
 * "CommandSubroutine" image key. It adds no children and inherits drag-and-drop and deletion from
 * AbstractTreeItemNode.
 */
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  class CommandSubroutineDescriptionNode : AbstractTreeItemNode
  {
    #region private fields

    private ICommandSubroutineDescription commandSubroutineDescription;

    #endregion private fields

    #region .Ctor
    public CommandSubroutineDescriptionNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, ICommandSubroutineDescription item)
        : base(provider, dragNDropHelper, item)
    {
      commandSubroutineDescription = item;
    }
    #endregion .Ctor

    #region overrides

    public override object Object
    {
      get { return commandSubroutineDescription; }
    }

    public override string DisplayName
    {
      get { return commandSubroutineDescription.DisplayName; }
      set
      {
        // Renaming in the tree writes straight into the description's DisplayName.
        commandSubroutineDescription.DisplayName = value;
      }
    }

    public override object Image
    {
      get { return Resources.TreeCommandSubroutineDescription; }
    }


    public override string ImageName
    {
      get { return "CommandSubroutine"; }
    }

    #endregion
  }
}
