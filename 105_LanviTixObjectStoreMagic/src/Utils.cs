/*
 * Static extension helpers that link simulation components and their properties to domain objects,
 * load data and frames. The domain-object and path helpers read shared static state:
 * AtomsServices, DomainObjectManager and Application must be assigned before they are called. The
 * component framework is fetched from the IoC container on first use and cached. A component is
 * linked to its domain object through a path property: SetWoVSystemPath stores the object's
 * cell-relative path, while GetDomainObject and GetSimComponent resolve it in each direction.
 * GetLoadData and SetLoadData read and write the same property names, and ToAtomsFrame and
 * ToMatrix use the same angle order.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Caliburn.Micro;
using LanviTix.ObjectStoreMagic.SimObjectsHelpers;
using LanviTix.Progress;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.TransformationService;
using TelveVo.Create3D;
using Matrix = TelveVo.Create3D.Matrix;

namespace LanviTix.ObjectStoreMagic
{
	internal static class Utils
	{
		/// <summary>
		/// Property read by HasMadaName and GetMadaName for an explicitly set name.
		/// </summary>
		private const string MadaPropertyName = "TrafoName";

		/// <summary>
		/// Cache filled by the first GetAfService call and never reset.
		/// </summary>
		private static ISyritiaComponentFramework componentFramework;

		/// <summary>
		/// These three are assigned from outside and are used without null checks by the
		/// domain-object and path helpers.
		/// </summary>
		internal static IAtomsServices AtomsServices { get; set; }

		internal static IDomainObjectManager DomainObjectManager { get; set; }

		internal static IApplication Application { get; set; }

		/// <summary>
		/// Valid only when the component is non-null, reports IsValid and has a non-blank VCID.
		/// </summary>
		public static bool IsValidPhysicalObject(this ISimComponent simComponent)
		{
			return simComponent != null && simComponent.IsValid && !string.IsNullOrWhiteSpace(simComponent.VCID);
		}

		/// <summary>
		/// Resolution order is the metadata Type, then the "Category" property string. When both
		/// are blank, the VCID is compared with three fixed IDs, giving Controllers on a match and
		/// NormalObject otherwise. A non-blank candidate has its spaces removed and is parsed
		/// case-insensitively as an enum name, so "normal object" becomes NormalObject. If that
		/// fails, the alternative names are tried, and anything still unmatched is NormalObject.
		/// </summary>
		public static SimComponentCategory GetCategory(this ISimComponent simComponent)
		{
			string candidate = simComponent.ComponentMetadata?.Type;
			if (string.IsNullOrWhiteSpace(candidate))
			{
				candidate = simComponent.GetProperty("Category")?.Value as string;
			}

			if (string.IsNullOrWhiteSpace(candidate))
			{
				// Upper-cased so the comparison with the upper-case IDs ignores case.
				string vcid = simComponent.VCID.ToUpperInvariant();

				// Controller VCID
				if (vcid == "6CE4464A-BB3B-4588-9B85-1A6A1B02893E" ||
				    vcid == "59984729-2931-4197-B49B-1AD9E5AEA3C2" ||
				    vcid == "72BC6AE7-9187-4D72-B9D0-CC3C22283A23")
				{
					return SimComponentCategory.Controllers;
				}

				return SimComponentCategory.NormalObject;
			}

			if (Enum.TryParse(candidate.Replace(" ", string.Empty), ignoreCase: true, out SimComponentCategory type))
			{
				return type;
			}

			if (TryGetTypeFromAlternativeString(candidate.Replace(" ", string.Empty), simComponent.Name, out type))
			{
				return type;
			}

			return SimComponentCategory.NormalObject;
		}

		/// <summary>
		/// Maps a spaceless category string case-insensitively. For example, "Robot Positioners"
		/// arrives as "RobotPositioners", is upper-cased and yields LinearUnits. FACILITIES-ROBOT
		/// counts as a controller only when the component name starts with KR; otherwise it returns
		/// false with NormalObject in the out value.
		/// </summary>
		private static bool TryGetTypeFromAlternativeString(string alternativeCategoryString, string simComponentName, out SimComponentCategory simComponentCategory)
		{
			simComponentCategory = SimComponentCategory.NormalObject;

			switch (alternativeCategoryString.ToUpperInvariant())
			{
				case "ROBOTWORKPIECEPOSITIONERS":
					simComponentCategory = SimComponentCategory.WorkpiecePositioners;
					return true;
				case "ROBOTPOSITIONERS":
					simComponentCategory = SimComponentCategory.LinearUnits;
					return true;
				case "CABINET":
				case "CABINETS":
				case "CONTROLLER":
					simComponentCategory = SimComponentCategory.Controllers;
					return true;
				case "FACILITIES-ROBOT":
					// Special handling for the issue of the category for the KR C4 MoveComponents
					string name = (simComponentName ?? string.Empty).ToUpperInvariant();
					if (name.StartsWith("KR"))
					{
						simComponentCategory = SimComponentCategory.Controllers;
						return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// True only for a non-empty value. The cast to string throws if the stored value is of
		/// another type.
		/// </summary>
		public static bool HasMadaName(this ISimComponent simComponent)
		{
			IProperty madaNameProperty = simComponent.GetProperty(MadaPropertyName);
			return (madaNameProperty != null && !string.IsNullOrEmpty((string)madaNameProperty.Value));
		}

		/// <summary>
		/// Prefers the TrafoName value. With useFallback, a non-empty metadata Name is used, or
		/// else the component Name. Every space is removed, so "Robot 1" becomes "Robot1". Without
		/// fallback, a missing value gives empty.
		/// </summary>
		public static string GetMadaName(this ISimComponent component, bool useFallback)
		{
			IProperty madaNameProperty = component.GetProperty(MadaPropertyName);
			if (madaNameProperty != null && !string.IsNullOrEmpty((string)madaNameProperty.Value))
			{
				return ((string)madaNameProperty.Value).Replace(" ", string.Empty);
			}

			if (useFallback)
			{
				IModelMetadata metadata = component.ComponentMetadata;
				return (((metadata != null) && !string.IsNullOrEmpty(metadata.Name)) ? metadata.Name : component.Name).Replace(" ", string.Empty);
			}

			return string.Empty;
		}

		public static string GetMadaName(this ISimComponent component)
		{
			return GetMadaName(component, true);
		}

		/// <summary>
		/// Sets the highlight flag and material on the component and, recursively, on the nodes
		/// this component owns. All changes sit inside one change batch so they apply together. A
		/// null component is ignored.
		/// </summary>
		public static void HighlightWithNodes(this ISimComponent simComponent, IMaterial highlightMaterial, bool highlight)
		{
			if (simComponent == null)
			{
				return;
			}

			simComponent.BeginChangeBatch();
			simComponent.IsHighlighted = highlight;
			HighlightChildNodes(simComponent.RootNode);
			simComponent.EndChangeBatch();

			void HighlightChildNodes(ISimNode simNode)
			{
				simNode.HighlightMaterial = highlightMaterial;
				simNode.IsHighlighted = highlight;

				foreach (ISimNode child in simNode.Children)
				{
					// Go only through direct children of component
					// Sub-Components will have their own highlight behavior
					if (child.Component == simComponent)
					{
						HighlightChildNodes(child);
					}
				}
			}
		}

		/// <summary>
		/// ProgressPercentage is scaled to a fraction, so 45 becomes 0.45. Code-generation info
		/// keeps its header and message; any other UserState contributes its ToString text as the
		/// message.
		/// </summary>
		public static ProgressData ToProgressData(this ProgressChangedEventArgs candidate)
		{
			if (candidate == null)
			{
				throw new ArgumentNullException("candidate");
			}

			if (candidate.UserState is CodeGenerationProgressInfo codeGenerationProgressInfo)
			{
				return codeGenerationProgressInfo.ToProgressData(candidate.ProgressPercentage / 100d);
			}

			return new ProgressData(candidate.UserState.ToString(), candidate.ProgressPercentage / 100d);
		}

		public static ProgressData ToProgressData(this CodeGenerationProgressInfo candidate, double progress)
		{
			if (candidate == null)
			{
				throw new ArgumentNullException("candidate");
			}

			return new ProgressData(candidate.Header, candidate.Message, progress);
		}

		/// <summary>
		/// Resolves the framework from the IoC container on the first call only and reuses the
		/// cached instance afterwards. The result is null when the service is missing or is not a
		/// T.
		/// </summary>
		internal static T GetAfService<T>() where T : class
		{
			return GetAfService<T>(componentFramework ?? (componentFramework = IoC.Get<ISyritiaComponentFramework>()));
		}

		/// <summary>
		/// Gives null rather than throwing when the service is absent or has another type.
		/// </summary>
		internal static T GetService<T>(this ISyritiaComponentFramework syritiaComponentFramework) where T : class
		{
			return syritiaComponentFramework.GetService(typeof(T)) as T;
		}

		/// <summary>
		/// Reads the cell-relative path from the named property and resolves it against the cell.
		/// Returns null when the path is blank or the resolved object is not a T.
		/// </summary>
		internal static T GetDomainObject<T>(this IPropertyContainer container, string propertyName = "WoVSystemPath") where T : class, IDomainObject
		{
			string relativeCellPath = GetWoVSystemPath(container, propertyName);
			if (!string.IsNullOrWhiteSpace(relativeCellPath))
			{
				return DomainObjectManager.GetDomainObject(AtomsServices.TheCell, relativeCellPath) as T;
			}

			return null;
		}

		/// <summary>
		/// A missing Mass gives LoadData.Default without touching the other properties. Otherwise
		/// the mass is converted out of canonical units when the property has a unit. Inertia and
		/// CenterOfGravity are created on the container if absent, reading as a zero vector and
		/// Matrix.Zero. Inertia fills only X, Y and Z of its frame, with the angles left at zero.
		/// </summary>
		internal static LoadData GetLoadData(this IPropertyContainer robotFrame)
		{
			IProperty massProperty = robotFrame.GetProperty("Mass");
			if (massProperty == null)
			{
				return LoadData.Default;
			}

			var loadData = new LoadData
			{
				Mass = (double)(massProperty.Unit?.ConvertFromCanonical((double)massProperty.Value) ?? massProperty.Value)
			};

			var inertia = (Vector3)(GetOrCreateProperty<Vector3>(robotFrame, "Inertia").Value ?? new Vector3());
			loadData.Inertia = new Frame(inertia.X, inertia.Y, inertia.Z, 0, 0, 0);

			loadData.MassCenterPoint = ((Matrix)(GetOrCreateProperty<Matrix>(robotFrame, "CenterOfGravity").Value ?? Matrix.Zero)).ToAtomsFrame();

			return loadData;
		}

		/// <summary>
		/// Returns the existing property, or else creates a read/write property of type T. When the
		/// new property is a component property, it is flagged so that changes neither rebuild nor
		/// reconfigure the component, nor update the simulation.
		/// </summary>
		internal static IProperty GetOrCreateProperty<T>(this IPropertyContainer propertyContainer, string propertyName)
		{
			IProperty property = propertyContainer.GetProperty(propertyName);
			if (property == null)
			{
				// This property shall not be used for dependent recalculation.
				property = propertyContainer.CreateProperty(typeof(T), PropertyConstraintType.Readwrite, propertyName);
				if (property is IComponentProperty compProp)
				{
					compProp.RebuildsComponentWhenChanged = false;
					compProp.UpdatesSimulationWhenChanged = false;
					compProp.ConfiguresComponentWhenChanged = false;
				}
			}

			return property;
		}

		/// <summary>
		/// Returns true whatever RemoveProperty found, so the result does not say whether the
		/// property existed.
		/// </summary>
		internal static bool DeleteProperty(this IPropertyContainer propertyContainer, string propertyName)
		{
			propertyContainer.RemoveProperty(propertyName);
			return true;
		}

		/// <summary>
		/// First tries a kinematic node of the parent node, meaning a servo-driven node of a
		/// kinematic machine. Failing that, it uses the parent component's physical object,
		/// replaced by its default end node when that object is a kinematic machine. Returns null
		/// when there is no parent or no linked physical object. The returned frame reference may
		/// be newly created.
		/// </summary>
		internal static IFrameReference GetParentFrameReference(this ISimComponent simComponent)
		{
			ISimNode parent = simComponent.RootNode.Parent;
			IKinematicNode parentNode = parent?.GetKinematicNode();
			if (parentNode != null)
			{
				return EnsureFrameReference(parentNode);
			}

			IPhysicalObject parentPhysicalObject = parent?.Component?.GetDomainObject<IPhysicalObject>();
			if (parentPhysicalObject == null)
			{
				return null;
			}

			if (parentPhysicalObject is IKinematicMachine kinematicMachine)
			{
				parentPhysicalObject = kinematicMachine.GetDefaultEndnode();
			}

			return EnsureFrameReference(parentPhysicalObject);
		}

		/// <summary>
		/// The index into KinematicNodes is the node's servo controller index. A negative index
		/// means the node is not servo-driven, and the method returns null.
		/// </summary>
		internal static IKinematicNode GetKinematicNode(this ISimNode simNode)
		{
			var kinematicMachine = simNode.Component?.GetDomainObject<IPhysicalObject>() as IKinematicMachine;
			if (kinematicMachine == null)
			{
				return null;
			}

			int servoControllerIndex = simNode.GetServoControllerIndex();
			if (servoControllerIndex >= 0)
			{
				return kinematicMachine.KinematicNodes[servoControllerIndex];
			}

			return null;
		}

		/// <summary>
		/// Behaviors are matched by exact name; a missing behavior or one of another type gives
		/// null.
		/// </summary>
		internal static IOneToOneInterface GetRobotPositionerInterface(this ISimComponent simComponent)
		{
			return simComponent.Behaviors.FirstOrDefault(f => f.Name == "RobotPositioner") as IOneToOneInterface;
		}

		internal static IOneToManyInterface GetWorkpiecePositionerInterface(this ISimComponent simComponent)
		{
			return simComponent.Behaviors.FirstOrDefault(f => f.Name == "WorkpiecePositionersJoints") as IOneToManyInterface;
		}

		/// <summary>
		/// Unlike the two lookups above, this one tolerates a null component and returns null for
		/// it.
		/// </summary>
		internal static IOneToManyInterface GetAccessoriesInterface(this ISimComponent simComponent)
		{
			return simComponent?.Behaviors.FirstOrDefault(f => f.Name == "Accessories") as IOneToManyInterface;
		}

		internal static ISimComponent GetSimComponent(this IDomainObject domainObject)
		{
			return GetSimComponent(domainObject.GetRelativeCellPath());
		}

		/// <summary>
		/// Scans every world component, compares its path property with the given path ignoring
		/// case, and returns the first match or null.
		/// </summary>
		internal static ISimComponent GetSimComponent(this string relativeCellPath)
		{
			return Application.World.Components.FirstOrDefault(c => relativeCellPath.Equals(GetWoVSystemPath(c, "WoVSystemPath"), StringComparison.OrdinalIgnoreCase));
		}

		internal static string GetRelativeCellPath(this IDomainObject domainObject)
		{
			return DomainObjectManager.GetPath(AtomsServices.TheCell, domainObject);
		}

		/// <summary>
		/// Returns empty, never null, when the property is missing, null or blank.
		/// </summary>
		internal static string GetWoVSystemPath(this IPropertyContainer container, string propertyName = "WoVSystemPath")
		{
			IProperty woVSystemPathProperty = container.Properties.FirstOrDefault(p => p.Name == propertyName);
			if (woVSystemPathProperty != null && woVSystemPathProperty.Value != null && !string.IsNullOrWhiteSpace(woVSystemPathProperty.Value.ToString()))
			{
				return woVSystemPathProperty.Value.ToString();
			}

			return string.Empty;
		}

		/// <summary>
		/// Mirrors GetLoadData: mass is converted back to canonical units and inertia is stored as
		/// its X, Y, Z values.
		/// </summary>
		internal static void SetLoadData(this IPropertyContainer robotFrame, LoadData loadData)
		{
			// Mass is converted back to canonical units when the property has a unit, mirroring
			// the conversion in GetLoadData.
			IProperty massProperty = GetOrCreateProperty<double>(robotFrame, "Mass");
			massProperty.Value = massProperty.Unit?.ConvertToCanonical(loadData.Mass) ?? loadData.Mass;
			GetOrCreateProperty<Matrix>(robotFrame, "CenterOfGravity").Value = loadData.MassCenterPoint.ToMatrix();
			GetOrCreateProperty<Vector3>(robotFrame, "Inertia").Value = new Vector3(loadData.Inertia.X, loadData.Inertia.Y, loadData.Inertia.Z);
		}

		/// <summary>
		/// Stores the cell-relative path so GetDomainObject and GetSimComponent can resolve the
		/// link later; the property is marked not visible.
		/// </summary>
		internal static void SetWoVSystemPath(this IPropertyContainer container, IDomainObject domainObject, string propertyName = "WoVSystemPath")
		{
			string relativeCellPath = domainObject.GetRelativeCellPath();
			container.SetPropertyValue(propertyName, relativeCellPath).IsVisible = false;
		}

		/// <summary>
		/// An identity matrix maps to Frame.Zero. Otherwise position and angles are rounded to six
		/// decimals, and the WPR vector is reversed into the frame, so wpr.Z becomes the fourth
		/// value and wpr.X the sixth. ToMatrix applies the inverse of this order.
		/// </summary>
		internal static Frame ToAtomsFrame(this Matrix matrix)
		{
			if (matrix.IsIdentity)
			{
				return Frame.Zero;
			}

			Vector3 wpr = matrix.GetWPR();
			return new Frame(Math.Round(matrix.Px, 6), Math.Round(matrix.Py, 6), Math.Round(matrix.Pz, 6), Math.Round(wpr.Z, 6), Math.Round(wpr.Y, 6), Math.Round(wpr.X, 6));
		}

		/// <summary>
		/// Exact, case-sensitive match: "TCP" gives Tool and "BASE" gives Base. Anything else,
		/// including null, gives Axis.
		/// </summary>
		internal static RobotFrameIpoMode GetSimIpoMode(string toolBaseManagementInterpolationMode)
		{
			switch (toolBaseManagementInterpolationMode)
			{
				case "TCP":
					return RobotFrameIpoMode.Tool;
				case "BASE":
					return RobotFrameIpoMode.Base;
				default:
					return RobotFrameIpoMode.Axis;
			}
		}

		/// <summary>
		/// Starts from default(Matrix), then sets the rotation from C, B, A and the position from
		/// X, Y, Z.
		/// </summary>
		internal static Matrix ToMatrix(this Frame position)
		{
			var mat = default(Matrix);
			mat.SetWPR(new Vector3(position.C, position.B, position.A));
			mat.SetP(new Vector3(position.X, position.Y, position.Z));
			return mat;
		}

		/// <summary>
		/// Uses the first geometric state and the first frame reference, creating each if absent. A
		/// newly created reference is bound to the first geometric frame, which is also created if
		/// needed, so this can change the physical object.
		/// </summary>
		private static IFrameReference EnsureFrameReference(IPhysicalObject physicalObject)
		{
			IGeometricState geometricState = physicalObject.GeometricStates.FirstOrDefault() ?? physicalObject.GeometricStates.AddNew();
			IFrameReference frameRef = geometricState.FrameReferences.FirstOrDefault();
			if (frameRef == null)
			{
				frameRef = geometricState.FrameReferences.AddNew();
				frameRef.GeometricFrame = physicalObject.GeometricFrames.FirstOrDefault() ?? physicalObject.GeometricFrames.AddNew();
			}

			return frameRef;
		}

		private static T GetAfService<T>(IServiceProvider serviceProvider) where T : class
		{
			return serviceProvider.GetService(typeof(T)) as T;
		}
	}
}
