/*
 * Tree node for a controller component; it takes all display and child behaviour from
 * TreeNodeGeneric and adds nothing of its own.
 */
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Device;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal class ControllerComponentNode : TreeNodeGeneric<IControllerComponent>
  {
    public ControllerComponentNode(IStructureProvider provider, ISite site, IControllerComponent component)
        : base(provider, site, component)
    {
    }
  }
}
