/*
 * Builds the "other parameters" group of a machine comparison. FilterList picks the display name,
 * controller type, safety, visible axis type or motion driver simulation, and linear-unit gear
 * ratio results. RemoveChildTrees detaches each into its own subtree, and CreateChildren turns
 * every subtree into a leaf view model chosen by its DisplayName. Subtrees without a matching
 * case, such as Safety, get no child view model. The access rights manager is borrowed from the
 * parent MachineViewModel and decides which axis type results are visible.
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

	public class OtherParameterViewModel : MultiSubtreeViewModel
	{
		#region Fields
		private IAccessRightsManager accessRightsManager;
		#endregion

		#region Constructors
		public OtherParameterViewModel(TreeModelBase parent, ComparisonTree comparisonTree)
			: base(parent, comparisonTree)
		{ }
		#endregion

		#region Properties
		public override object ActualObject
		{
			get { return TreeImages.FolderImage; }
		}

		public override object ActualValue
		{
			get { return string.Empty; }
		}

		public override object CompareObject
		{
			get { return null; }
		}

		public override object CompareValue
		{
			get { return string.Empty; }
		}

		public TreeModelBase ControllerType { get; private set; }

		public override string DisplayName
		{
			get { return Resources.OtherParameters; }
		}

		public override string DisplayNameKey
		{
			get { return "OtherParameters"; }
		}

		internal IAccessRightsManager AccessRightsManager
		{
			get
			{
				// Cached once found; it stays null when the parent is not a MachineViewModel, and
				// IsVisible then hides every axis type and motion driver result.
				if (this.accessRightsManager == null)
				{
					var machineViewModel = this.Parent as MachineViewModel;
					if (machineViewModel != null)
					{
						this.accessRightsManager = machineViewModel.AccessRightsManager;
					}
				}
				return this.accessRightsManager;
			}
		}
		#endregion

		#region Public methods
		public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree, IAccessRightsManager accessRightsManager)
		{
			// The display name is looked up only among the root's direct sub-results and is
			// yielded first.
			var displayName = comparisonTree.Root.SubResults.FirstOrDefault(c => object.Equals(c.DisplayName, "DisplayName"));
			if (displayName != null)
			{
				yield return displayName;
			}

			// Every other result in the tree is matched by its DisplayName; names not listed here
			// are left in the tree.
			foreach (var result in comparisonTree)
			{
				switch (result.DisplayName)
				{
					case "ControlParameter":
						yield return result;
						break;
					case "Safety":
						var safetyProperties = result.ActualObject as IPropertiesNode;
						if (safetyProperties == null)
							break;
						yield return result;
						break;
					case "AxisType":
					case "MotionDriverSimulation":
						var axisType = result.ActualObject as IPropertyDescription;
						if (axisType != null && IsVisible(axisType, accessRightsManager))
						{
							yield return result;
						}
						break;
					case "MotorAxisGearRatio":
						var kinematicNode = result.ActualObject as IPropertiesNode;
						if (kinematicNode != null && IsLinearUnitMotorAxisGearRatio(kinematicNode))
						{
							yield return result;
						}
						break;
				}
			}
		}
		#endregion

		#region Protected methods
		protected override IEnumerable<TreeModelBase> CreateChildren()
		{
			foreach (var child in this.SubTrees)
			{
				switch (child.DisplayName)
				{
					case "DisplayName":
						yield return new SimpleValueViewModel(this, Resources.DisplayName, child.Root);
						break;
					case "ControlParameter":
						// Set only while children are created, so it stays null until then and
						// also when no "ControlParameter" subtree was split off.
						this.ControllerType = new PropertyDescriptionViewModel(this, Resources.ControllerType, child);
						yield return this.ControllerType;
						break;
					case "AxisType":
						var axisTypeNode = this.GetNode(child.Root);
						yield return new PropertyDescriptionViewModel(this, string.Format(Resources.AxisType, axisTypeNode.GetIdentifier()), child);
						break;
					case "MotionDriverSimulation":
						var axisMotionDriverSimulationNode = this.GetNode(child.Root);
						yield return new PropertyDescriptionViewModel(this, string.Format(Resources.MotionDriverSimulation, axisMotionDriverSimulationNode.GetIdentifier()), child);
						break;
					case "MotorAxisGearRatio":
						var motorAxisGearRatioNode = this.GetNode(child.Root);
						yield return new NumeratorDenominatorViewModel(this, string.Format(Resources.MotorAxisGearRatioForNode, motorAxisGearRatioNode.GetIdentifier()), child);
						break;
				}
			}
		}

		protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
		{
			// ToList gathers all matches before any removal, so the tree is not changed while
			// FilterList walks it.
			var doRemove = FilterList(comparisonTree, this.AccessRightsManager).ToList();

			foreach (var result in doRemove)
			{
				yield return comparisonTree.Remove(result);
			}
		}
		#endregion

		#region Private static methods
		/// <summary>
		/// Walks up to the first kinematic machine; true only if it has exactly one kinematic node
		/// whose "Mada\AxisType" is LinearUnit, either as the enum or as a string matching
		/// "LinearUnit" in any case. No machine ancestor gives false.
		/// </summary>
		private static bool IsLinearUnitMotorAxisGearRatio(IPropertiesNode propertiesNode)
		{
			IDomainObject possibleParent = propertiesNode.Parent;
			while (possibleParent != null)
			{
				var kinematicMachine = possibleParent as IKinematicMachine;
				if (kinematicMachine != null)
				{
					if (kinematicMachine.KinematicNodes.Count != 1)
						return false; // no linear unit, if more than one kinematic node

					IPropertyDescription axisType;
					if (!kinematicMachine.KinematicNodes[0].PropertiesRoot.TryGetProperty("Mada\\AxisType", out axisType))
						return false; // there is no axis type => no linear unit

					if (axisType.Value is AxisTypeEnum)
					{
						return (AxisTypeEnum)axisType.Value == AxisTypeEnum.LinearUnit;
					}

					var axisTypeString = axisType.Value as string;
					if (axisTypeString != null)
					{
						return AxisTypeEnum.LinearUnit.ToString().Equals(axisTypeString, StringComparison.OrdinalIgnoreCase);
					}

					return false;
				}
				possibleParent = possibleParent.Parent;
			}
			return false;
		}

		private static bool IsVisible(IPropertyDescription propertyDescription, IAccessRightsManager accessRightsManager)
		{
			// A missing manager counts as not visible.
			return accessRightsManager != null && accessRightsManager.IsVisible(propertyDescription);
		}
		#endregion
	}
}
