/*
 * Tree node for one end node of a multi-transformation kinematic machine, placed under its active
 * device node. It shows the parent's name plus the end node's transformation postfix, renames by
 * setting only that postfix, and lists as children the visible kinematic nodes on the chain up to
 * the end node.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Contracts;


namespace BelneVel.TreeViews.Nodes.HardwareView
{
	internal class MultiTrafoGroupNode : LandaliaTreeBaseNode
	{
		#region Construction, Destruction


		/// <summary>
		/// The base gets the device's domain object, not the end node, so this node is bound to the
		/// same object as its parent.
		/// </summary>
		public MultiTrafoGroupNode(IKinematicNode endNode, ActiveDeviceNode activeDeviceNode)
			: base(activeDeviceNode.DomainObject, activeDeviceNode)
		{
			EndNode = endNode;
		}


		#endregion


		#region Public Properties


		public IKinematicNode EndNode { get; private set; }


		public ActiveDeviceNode ActiveDeviceNode
		{
			get { return ParentNode as ActiveDeviceNode; }
		}


		public override bool AllowRename
		{
			get { return true; }
		}


		public override string EditableDisplayName
		{
			get { return EndNode.GetTransformationNamePostfix(); }
		}


		public override object Image
		{
			get { return ResourceService.GetIcon(ImageName); }
		}


		public override string ImageName
		{
			get { return "GeometricState"; }
		}


		public override string DisplayName
		{
			get { return ActiveDeviceNode.DisplayName + EndNode.GetTransformationNamePostfix(); }
			// The rename value becomes only the postfix, matching EditableDisplayName; the
			// parent's name part stays unchanged.
			set { EndNode.SetTransformationNamePostfix(value); }
		}


		#endregion


		#region LandaliaTreeBaseNode Overrides


		public override bool CanDelete()
		{
			return false;
		}


		protected override void UpdateInnerList()
		{
			InnerList.Clear();
			// Children are the end node's previous nodes plus itself, skipping any that access
			// rights hide.
			foreach (var node in EndNode.GetPreviousNodesAndSelf())
			{
				if (Provider.AccessRightsManager.IsVisible(node))
				{
					InnerList.Add(new KinematicNodeNode(node, this));
				}
			}

			base.UpdateInnerList();
		}


		internal override void Clean()
		{
			base.Clean();
			// EndNode is null from here on.
			EndNode = null;
		}


		#endregion
	}
}
