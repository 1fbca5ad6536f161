/*
 * Tree node for one kinematic node (an axis) in the catalog editor. It labels the axis, opens the
 * MADA configuration view on double-click and accepts one drive as the axis's master drive. Drops
 * go through CanAdd/Add or CanMove/Move, and each takes only the first IDrive from the dragged
 * data and writes it inside an object-store transaction. The single child list holds the master
 * drive when one is set and the access-rights manager reports it visible. Axis numbers come from
 * the node's position in the parent machine's KinematicNodes list, which is cached on first use.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Drawing;
   using System.Linq;
   using System.Windows.Forms;

   using Syritia.ObjectStore;
   using Syritia.ObjectStore.DomainObjects;
   using Syritia.ObjectStore.Model;
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms;
   using BelneVel.Atoms.Device;
   using BelneVel.Atoms.KinematicMachine;
   using BelneVel.AtomsServices;
   using BelneVel.AtomsServices.AccessRights;
   using BelneVel.AtomsServices.ExtensionMethods;
   using BelneVel.MadaConfiguration.WorkVisual.View;
   using BelneVel.MadaConfiguration.WorkVisual.ViewModel;

   internal class KinematicNodeNode : TreeNodeGeneric<IKinematicNode>
   {
      /// <summary>
      /// Same object as Item, kept from the constructor; UpdateInnerList reads the master drive
      /// through it.
      /// </summary>
      private readonly IKinematicNode kinematicNode;
      /// <summary>
      /// Parent machine's KinematicNodes, fetched once by GetAxisNumber and reused for later
      /// lookups.
      /// </summary>
      private IDomainObjectList<IKinematicNode> nodes;

      private IAccessRightsManager accessRightsManager;

      public KinematicNodeNode(
         IStructureProvider provider,
         ISite site,
         IKinematicNode item)
         : base(provider, site, item)
      {
         this.kinematicNode = item;
      }

      /// <summary>
      /// Resolved through GetService on first access and cached; a null result is asked for again
      /// on the next access.
      /// </summary>
      public IAccessRightsManager AccessRightsManager => this.accessRightsManager ??
                                                         (this.accessRightsManager = this.GetService<IAccessRightsManager>());

      public override string DisplayName
      {
         get
         {
            // Only an axis without name should get think name.
            if ((base.DisplayName != "DefaultAxisName") && (base.DisplayName != null))
            {
               return base.DisplayName;
            }
            // Generated label: for the third entry in the parent's KinematicNodes, index 2 gives
            // number 3, so the TxtAxis text followed by " 3".
            return BelneVel.CatalogEditor.Properties.Resources.TxtAxis + " " + this.GetAxisNumber();
         }

         set
         {
            var dos = this.Item;
            // An empty or null name stores the DefaultAxisName marker, which makes the getter fall
            // back to the generated axis label.
            if (string.IsNullOrEmpty(value))
            {
               dos.SetDefaultName("DefaultAxisName");
            }
            else if (dos != null)
            {
               dos.SetDefaultName(value);
            }
         }
      }

      public override object Image => BelneVel.CatalogEditor.Properties.Resources.TreeKinematicNode;

      public override string ImageName => "KinematicNode";

      public override bool OpenEditorOnDoubleClick(out object providedControl, out string titleKey, out string iconKey)
      {
         // Create an MADA view.
         var viewModel = new MadaConfigurationViewModelWorkVisual(Item.KinematicMachine, Item) { Site = Site };
         providedControl = new MadaConfigurationMainView(viewModel);

         titleKey = null;
         iconKey = "configureMada";
         return true;
      }

      public override void Move(IDataObject dataObject, int index)
      {
         // Only the first dragged drive is used; any further drives are ignored.
         var drive = GetClipboardData<IDrive>(dataObject).FirstOrDefault();

         // Do nothing in case of wrong type.
         if (drive == null)
         {
            return;
         }

         using (var osTrans = new OsTrans(this.Provider.ObjectStore, @"SetMasterDrive"))
         {
            // Moves the dragged drive object into this node's MasterDrive property rather than
            // assigning it, inside the SetMasterDrive transaction.
            this.Provider.ObjectStore.DomainObjectManager.Move(drive, Item, Item.GetProperty(@"MasterDrive"));
            osTrans.EndUpdate();
         }
      }

      public override bool CanMove(IDataObject dataObject, int index)
      {
         // Drop only if there is no motor in.
         if (Item.MasterDrive != null)
         {
            return false;
         }

         var drivesList = GetClipboardData<IDrive>(dataObject).ToList();
         if (!drivesList.Any())
         {
            return false;
         }

         // Rejects the drop when any dragged drive's root is not the solution's working catalog.
         if (IsAnyCatalogItems(drivesList))
         {
            return false;
         }

         return true;
      }

      public override void Add(IDataObject dataObject, int index)
      {
         var drive = GetClipboardData<IDrive>(dataObject).FirstOrDefault();

         // do nothing in case of wrong type
         if (drive == null)
         {
            return;
         }

         using (var osTrans = new OsTrans(Item))
         {
            // Unlike Move, the drive is assigned directly, and the dropped drive's original name
            // and catalog version are then stored on the new master drive.
            Item.MasterDrive = drive;

            // ReSharper disable once PossibleNullReferenceException
            (Item.MasterDrive).PersistOriginalName(drive);

            // ReSharper disable once PossibleNullReferenceException
            (Item.MasterDrive).PersistOriginalCatalogVersion(drive.GetOriginalCatalogVersion());

            osTrans.EndUpdate();
         }

         // Refreshes the child list so the new master drive shows up in the tree.
         UpdateInnerList();
      }

      public override bool CanAdd(IDataObject dataObject, int index)
      {
         // Drop and DragNDrop only if there is no motor in.
         if (Item.MasterDrive != null)
         {
            return false;
         }

         // Unlike CanMove, no working-catalog check is made here.
         if (!GetClipboardData<IDrive>(dataObject).ToList().Any())
         {
            return false;
         }

         return true;
      }

      public override bool CanDelete()
      {
         // Axis nodes cannot be deleted from the tree.
         return false;
      }

      protected sealed override void UpdateInnerList()
      {
         InnerList.Clear();

         // Checks whether kinematicNode.MasterDrive was added (true) or removed (false).
         if ((this.kinematicNode == null) || (this.kinematicNode.MasterDrive == null))
         {
            // Returns with the list already cleared and without raising ListChanged.
            return;
         }

         // Check IsVisible for masterdrive.
         var masterDrive = this.kinematicNode.MasterDrive;

         // ReSharper disable once ImpureMethodCallOnReadonlyValueField
         if (this.AccessRightsManager.IsVisible(masterDrive))
         {
            // A drive that the current access rights hide stays out of the tree, leaving the list
            // empty.
            this.InnerList.Add(this.kinematicNode.MasterDrive);
         }

         // A Reset with index -1 tells listeners to reread the whole child list.
         this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
      }

      #region Helper methods 
      private int GetAxisNumber()
      {
         if(!(Parent is IKinematicMachine kinematicMachine))
         {
            // Under a parent that is not a kinematic machine, the axis is numbered 1.
            return 1;
         }

         if (nodes == null)
         {
            nodes = kinematicMachine.KinematicNodes;
         }

         return nodes.IndexOf(Item) + 1;
      }

      private bool IsAnyCatalogItems(IEnumerable<IDrive> drives)
      {
         ICatalog catalog = this.Provider.ObjectStore.Solution.WorkingCatalog;
         // True when at least one drive's root differs from the working catalog; an empty sequence
         // gives false.
         return drives.Any(d => d.Root() != catalog);
      }
      #endregion
   }
}
