/*
 * Tree node for a kinematic node group. Its label comes from a group-type property, and its
 * children are only the group's kinematic nodes that the access-rights manager reports as visible.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal class KinematicNodeGroupNode : DomainObjectNodeListNode<IKinematicNodeGroup, IKinematicNode>
  {
    /// <summary>
    /// Looked up from the node's services on first use and cached from then on.
    /// </summary>
    private IAccessRightsManager accessRightsManager;

    private const string Grouptype = "Mada/Krc/GroupType";

    public KinematicNodeGroupNode(IStructureProvider provider, System.ComponentModel.ISite site, IKinematicNodeGroup group,
                                  IDomainObjectList<IKinematicNode> nodes) :
                                    base(provider, site, group, nodes)
    {
    }

    public IAccessRightsManager AccessRightsManager
    {
      get
      {
        return accessRightsManager ?? (accessRightsManager = this.GetService<IAccessRightsManager>());
      }
    }

    public override string DisplayName
    {
      get
      {
        // The two known group-type values map to localized resource texts, other values are shown
        // as they are, and a missing property gives "Node group".
        if (Item.PropertiesRoot.ContainsProperty(Grouptype))
        {
          string name = Item.PropertiesRoot.GetValue<string>(Grouptype);
          if (name == "MainAxisModel")
          { 
            return Properties.Resources.MainAxisModel;
          }
          else if (name == "WristAxisModel")
          {
            return Properties.Resources.WristAxisModel;
          }
          else
          {
            return name;
          }
        }

        return "Node group";
      }
    }

    public override object Image
    {
      get
      {
        return DefaultImageAttribute.GetValue(Object);
      }
    }

    public override string ImageName
    {
      get
      {
        // For example, Name "G1" and DisplayName "Base" give "G1_Base".
        return Item.Name + "_" + Item.DisplayName;
      }
    }

    /// <summary>
    /// Reads Item.KinematicNodes rather than the list passed to the constructor, and skips the pre-
    /// and post-node hooks. Changes to that list still trigger this rebuild through the inherited
    /// handler.
    /// </summary>
    protected sealed override void UpdateInnerList()
    {
      InnerList.Clear();

      foreach (var item in Item.KinematicNodes)
      {
        if (AccessRightsManager.IsVisible(item))
        {
          InnerList.Add(item);
        }
      }
    }
  }
}
