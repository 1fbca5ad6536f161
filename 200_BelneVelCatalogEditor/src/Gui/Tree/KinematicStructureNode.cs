namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using System.Windows.Forms;

   using Syritia.ObjectStore;
   using Syritia.ObjectStore.DomainObjects;
   using BelneVel.Atoms;
   using Syritia.ObjectStore.Model;
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms.KinematicMachine;
   using BelneVel.CatalogEditor.Properties;
   using BelneVel.Atoms.PhysicalObject;

   /// <summary>
   /// Folder entry for a machine's kinematic structure; it shows only the first kinematic node and
   /// removes detached nodes when the list shrinks.
   /// </summary>
   internal class KinematicStructureNode : AbstractTreeItemNode
   {
      private IDomainObjectList<IKinematicNode> kinematicNodes;

      // neded for remebering item list size, if lsit size was reduced by another removal action
      // remove abandoned items in KinematicNodes
      private int count;
      /// <summary>
      /// Guards against re-entry, because removing nodes in RemoveAbandoned raises ListChanged
      /// again.
      /// </summary>
      private bool updating;

      public KinematicStructureNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObjectList<IKinematicNode> item)
         : base(provider, dragNDropHelper, null)
      {
         this.kinematicNodes = item;
         this.UpdateInnerList();
      }

      public override object Object => this.kinematicNodes;

      public override object Parent => this.kinematicNodes.Context;

      public override string DisplayName => Resources.TxtFolderKinematicStructure;

      public override object Image => Resources.TreeFolderKinematicStructure;

      public override string ImageName => "KinematicStructure";

      public override bool AllowRename => false;

      protected override void UpdateInnerList()
      {
         this.innerList.Clear();
         // The count is recorded before any change, so the next list event compares against this
         // size.
         this.count = this.kinematicNodes.Count;

         // it is only possible to have one kinematic structure
         if (this.count > 0)
         {
            this.innerList.Add(this.kinematicNodes[0]);
         }

         this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
      }

      public override bool CanAdd(IDataObject dataObject, int index)
      {
         return this.dragNDropHelper.CanDrop(dataObject, this.Parent as IDomainObject);
      }

      public override void Add(IDataObject dataObject, int index)
      {
         this.dragNDropHelper.CreateObject(dataObject, this.Parent as IDomainObject);
      }

      protected override void OnAssignedToTag()
      {
         var context = this.kinematicNodes.Context;
         // The list is fetched again from the owning machine so the handler is attached to the
         // machine's current collection.
         this.kinematicNodes = (context as IKinematicMachine).KinematicNodes;
         this.kinematicNodes.ListChanged += this.OnKinematicNodesListChanged;
         this.UpdateInnerList();
      }

      protected override void OnUnassignedFromTag()
      {
         // Detaches from the same list that OnAssignedToTag subscribed to, so the node is not kept
         // alive by the list.
         this.kinematicNodes.ListChanged -= this.OnKinematicNodesListChanged;
      }

      private void OnKinematicNodesListChanged(object sender, ListChangedEventArgs e)
      {
         if (this.updating)
         {
            return;
         }

         this.updating = true;

         // to be safe, if an item was removed. Remove the abandoned kinematic nodes
         if (this.count > this.kinematicNodes.Count)
         {
            this.RemoveAbandoned();
         }

         this.UpdateInnerList();

         // This is not reset in a finally block, so an exception during cleanup leaves the handler
         // disabled.
         this.updating = false;
      }

      /// <summary>
      /// Check for first element.
      /// Element could be deleted but not refreshed.
      /// </summary>
      private void RemoveAbandoned()
      {
         // The loop iterates over a snapshot because nodes are removed from the live list inside
         // it.
         var kinematicNodesCopy = new List<IKinematicNode>(this.kinematicNodes);
         var physicalObject = this.kinematicNodes.Context as IPhysicalObject;
         // A transaction is started only if none is running, and it is committed only in that
         // case, so an outer transaction stays in control.
         var isInTransaction = this.Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("bob");
         foreach (var item in kinematicNodesCopy)
         {
            var abandoned = false;
            IPhysicalObject parent = item;

            // Check for each parent.
            while (parent != physicalObject)
            {
               // First GeometricState should be here.
               // ReSharper disable once TooWideLocalVariableScope
               IGeometricState parentGeometricState;
               // Only the first geometric state is followed up the hierarchy.
               parentGeometricState = parent.GeometricStates.Count > 0 ? parent.GeometricStates[0] : null;
               if (parentGeometricState == null)
               {
                  // Abandoned object are normally real objects.
                  abandoned = true;
                  break;
               }

               // Get FrameReference from GeometricState
               var frameReference = parentGeometricState.ParentFrame;
               if (frameReference == null)
               {
                  // Abandoned object are normally real objects.
                  abandoned = true;
                  break;
               }

               // Get GeometricFrame from GeometricState
               var geometricFrame = frameReference.GeometricFrame;

               // Get Parent from GeometricFrame
               var p = geometricFrame?.PhysicalObject;
               if (p == null)
               {
                  // Abandoned object are normally real objects.
                  abandoned = true;
                  break;
               }

               if ((p is IKinematicNode kinitem) && !this.kinematicNodes.Contains(kinitem))
               {
                  // Abandoned object are normally real objects.
                  abandoned = true;
                  break;
               }

               parent = p;
            }

            // Remove if abandoned.
            if (abandoned)
            {
               this.kinematicNodes.Remove(item);
            }
         }

         if (isInTransaction)
         {
            this.Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
         }
      }
   }
}
