/*
 * Builds the top node of a machine comparison view. It wraps a ComparisonTree whose Root holds the
 * actual and the compare machine, and creates one group view model per parameter area on first
 * use, storing each under its type. Before those groups are built, RemoveExcludes prunes the tree
 * so that every group is constructed against the reduced tree. A selection set on this node is
 * pushed down to each child, and the node's own selection is worked out from the children that
 * have changes. The IErrorHandler members read the SystemMadas, OtherParameters and ToolsAndBases
 * groups to report a blocking merge error or a single warning.
 */
namespace BelneVel.Diff.ViewModels.Adapter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Syritia.ObjectStore.DomainObjects;
	using BelneVel.Atoms;
	using BelneVel.Atoms.KinematicMachine;
	using BelneVel.AtomsServices.AccessRights;
	using BelneVel.AtomsServices.ExtensionMethods;
	using BelneVel.Diff.DataContracts;
	using BelneVel.Diff.Properties;

	public class MachineViewModel : TreeModelBase, IErrorHandler
	{
		#region Fields
		/// <summary>
		/// Null until GetOrInitializeChildren first runs; after that the same child instances are
		/// returned on every access, so the pruning and construction happen once per instance.
		/// </summary>
		private Dictionary<Type, TreeModelBase> initializedChildren;
		#endregion

		#region Constructors
		public MachineViewModel(TreeModelBase parent, ComparisonTree comparisonTree, IAccessRightsManager accessRightsManager)
			: base(parent)
		{
			this.AccessRightsManager = accessRightsManager;

			this.ComparisonTree = comparisonTree;
			// The root result starts with no side chosen; this node's own selection state is
			// computed from its children by GetIsActualObjectSelected.
			this.ComparisonResult.IsActualObjectSelected = null;
		}
		#endregion

		#region IErrorHandler Members
		public string GetMergeErrors()
		{
			// Taking a changed controller type from the compare side while the system machine data
			// stay on the actual side is rejected; an undecided (null) selection counts as that
			// blocking choice on both. If no controller type child was created, no error is
			// reported.
			if (this.SystemMadas.IsActualObjectSelected.GetValueOrDefault(true)
				&& this.OtherParameters.ControllerType != null
				&& this.OtherParameters.ControllerType.HasChanges
				&& this.OtherParameters.ControllerType.IsCompareObjectSelected.GetValueOrDefault(true))
			{
				return Resources.ControllerTypeNeedsSystemMadas;
			}

			return null;
		}

		public string GetMergeWarnings()
		{
			// Warnings are checked in order and only the first match is returned. Robot is tested
			// first because ToolsAndBases exists only for robots, and the dictionary indexer would
			// throw KeyNotFoundException otherwise.
			if (this.MachineIsRobot() && this.ToolsAndBases.AllToolOrBasesWillBeDeleted())
			{
				return Resources.ToolsAndBasesWillBeDeleted;
			}

			if (this.SystemMadas.RobcoreWarningRequired())
			{
				return Resources.RobcorDatWillChange;
			}

			if (this.SystemMadas.SaveSolutionRequired())
			{
				return Resources.SaveSolutionRequired;
			}

			return null;
		}
		#endregion

		#region Properties
		public IAccessRightsManager AccessRightsManager { get; }

		public override object ActualObject
		{
			get { return this.ComparisonResult.ActualObject; }
		}

		public override object ActualValue
		{
			get
			{
				// With a catalog version the header shows the name plus the first three version
				// components, e.g. name with 2.1.5; without one it shows only the display name.
				var machine = this.ActualObject as IKinematicMachine;
				if (machine != null)
				{
					var catalogVersion = machine.GetOriginalCatalogVersion();
					if (catalogVersion == null)
						return machine.DisplayName;
					return string.Format(Resources.CompareHeaderText, machine.DisplayName, catalogVersion.ToString(3));
				}
				return base.ActualValue;
			}
		}

		public override ChangeType ChangeType
		{
			get { return this.ComparisonResult.ChangeType; }
		}

		public override bool ChildrenHaveChanges
		{
			get
			{
				return this.Children.Any(c => c.HasChanges);
			}
		}

		public override object CompareObject
		{
			get { return this.ComparisonResult.CompareObject; }
		}

		public override object CompareValue
		{
			get
			{
				// Same header rule as ActualValue, applied to the compare machine.
				var machine = this.CompareObject as IKinematicMachine;
				if (machine != null)
				{
					var catalogVersion = machine.GetOriginalCatalogVersion();
					if (catalogVersion == null)
						return machine.DisplayName;
					return string.Format(Resources.CompareHeaderText, machine.DisplayName, catalogVersion.ToString(3));
				}
				return base.CompareValue;
			}
		}

		public IComparisonResult ComparisonResult
		{
			get { return this.ComparisonTree.Root; }
		}

		public ComparisonTree ComparisonTree { get; set; }
		
		public override string DisplayName
		{
			get { return this.ComparisonResult.DisplayName; }
		}

		public override string DisplayNameKey
		{
			get { return "Kinematic"; }
		}

		public override bool HasChanges
		{
			get { return this.ComparisonResult.HasVisibleChanges; }
		}

		public OtherParameterViewModel OtherParameters
		{
			// The lookup builds the children and prunes the tree on first call; OtherParameters
			// and SystemMadas are always present.
			get { return this.GetOrInitializeChildren()[typeof(OtherParameterViewModel)] as OtherParameterViewModel; }
		}

		public SystemMachineDataViewModel SystemMadas
		{
			get { return this.GetOrInitializeChildren()[typeof(SystemMachineDataViewModel)] as SystemMachineDataViewModel; }
		}

		public ToolBaseGroupViewModel ToolsAndBases
		{
			// Only robots get this group, so on any other machine this lookup throws
			// KeyNotFoundException.
			get { return this.GetOrInitializeChildren()[typeof(ToolBaseGroupViewModel)] as ToolBaseGroupViewModel; }
		}
		#endregion
		
		#region Public methods
		/// <summary>
		/// Collects, for each result whose actual object is a properties node directly under a
		/// kinematic machine, every sub-result except "Nodes#Mada" and access-right objects.
		/// Removal waits until the loop is done so the tree is not changed while it is being
		/// enumerated.
		/// </summary>
		public static void RemoveExcludes(ComparisonTree comparisonTree)
		{
			var nodesToRemove = new List<IComparisonResult>();

			foreach (var result in comparisonTree)
			{
				var node = (result.ActualObject as IPropertiesNode)?.Parent as IKinematicMachine;
				if (node != null)
					nodesToRemove.AddRange(result.SubResults.Where(s => s.Name != "Nodes#Mada" && !(s.ActualObject is IAccessRight)));
			}

			foreach (var nodeToRemove in nodesToRemove)
			{
				comparisonTree.Remove(nodeToRemove, true);
			}
		}

		public override bool HasChildren()
		{
			return true;
		}
		#endregion

		#region Protected methods
		protected override void ApplyIsActualObjectSelected(bool? value)
		{
			this.ComparisonResult.IsActualObjectSelected = value;
			foreach (var child in this.Children)
			{
				child.IsActualObjectSelected = value;
			}
		}

		protected override IEnumerable<TreeModelBase> CreateChildren()
		{
			return this.GetOrInitializeChildren().Values;
		}

		protected override bool? GetIsActualObjectSelected()
		{
			// Only children with changes vote: none changed gives true, all equal gives that
			// value, any mismatch gives null. Example: true, true, false gives null.
			var firstchild = this.Children.FirstOrDefault(c => c.HasChanges);
			if (firstchild == null)
				return true;
			var result = firstchild.IsActualObjectSelected;
			foreach (var child in this.Children.Where(c => c.HasChanges))
			{
				if (result != child.IsActualObjectSelected)
					return null;
			}
			return result;
		}

		protected Dictionary<Type, TreeModelBase> GetOrInitializeChildren()
		{
			if (this.initializedChildren == null)
			{
				// Pruning must come before the groups are created, since each group is built from
				// the already reduced tree.
				RemoveExcludes(this.ComparisonTree);
				// Robots get warmup parameters and tools and bases; other machines get the machine
				// transformation group instead.
				var machineIsRobot = this.MachineIsRobot();
				this.initializedChildren = new Dictionary<Type, TreeModelBase>();

				this.initializedChildren.Add(typeof(SoftwareBoundsGroupViewModel), new SoftwareBoundsGroupViewModel(this, this.ComparisonTree));
				if (machineIsRobot)
				{
					this.initializedChildren.Add(typeof(WarmupParameterGroupViewModel), new WarmupParameterGroupViewModel(this, this.ComparisonTree));
				}
				this.initializedChildren.Add(typeof(AxisWorkspaceGroupViewModel), new AxisWorkspaceGroupViewModel(this, this.ComparisonTree));
				this.initializedChildren.Add(typeof(HomePositionGroupViewModel), new HomePositionGroupViewModel(this, this.ComparisonTree));
				if (machineIsRobot)
				{
					this.initializedChildren.Add(typeof(ToolBaseGroupViewModel), new ToolBaseGroupViewModel(this, this.ComparisonTree));
				}
				else
				{
					this.initializedChildren.Add(typeof(MachineTransformationViewModel), new MachineTransformationViewModel(this, this.ComparisonTree));
				}
				this.initializedChildren.Add(typeof(OtherParameterViewModel), new OtherParameterViewModel(this, this.ComparisonTree));
				this.initializedChildren.Add(typeof(SystemMachineDataViewModel), new SystemMachineDataViewModel(this, this.ComparisonTree));
			}
			return this.initializedChildren;
		}

		private bool MachineIsRobot()
		{
			var machine = this.ComparisonTree.Root.ActualObject as IKinematicMachine;
			return machine != null && machine.IsRobot;
		}
		#endregion
	}
}
