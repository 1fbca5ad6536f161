/*
 * Wraps a simulation component whose cartesian safety space templates are block features flagged
 * by a bool property, and copies those templates into a controller's space monitoring
 * configuration. Wrapping a component marks it with a hidden bool property, which
 * ContainsSafetySpaceData reads back. ApplyTo runs three checks and reports any failure through
 * the message service without changing anything. Only when all three pass does
 * ImportCartesianSpaces claim inactive space numbers and write each space's box, pose relative to
 * the robot base, and name. Services are fetched from IoC on every call.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
	using System.Collections.Generic;
	using System.Linq;
	using Caliburn.Micro;
	using LanviTix.SafetyConfiguration.Contracts.Interfaces;
	using LanviTix.SafetyConfiguration.Contracts.Properties;
	using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
	using TelveVo.Create3D;

	/// <inheritdoc cref="ISpaceTemplateContainerWrapper" />
	internal class SpaceTemplateContainerWrapper : ISpaceTemplateContainerWrapper, IComponentTemplateWrapper
	{
		#region Constants

		/// <summary>
		/// Shared with WrapperExtensions.ContainsSafetySpaceData, so the two must use the same
		/// property name.
		/// </summary>
		internal const string ContainsSafetySpaceDataPropertyName = "ContainsSafetySpaceData";

		#endregion

		#region Fields

		private readonly ISimComponent component;

		#endregion

		#region Constructors

		private SpaceTemplateContainerWrapper(ISimComponent component)
		{
			this.component = component;

			// This runs on every wrap, including wraps of components that already exist, so the
			// flag ends up true whether or not the property was there before.
			SetSafetySpaceDataProperty(component);
		}

		#endregion

		#region Implementation of ISpaceTemplateContainerWrapper

		/// <inheritdoc cref="ISpaceTemplateContainerWrapper.ApplyTo"/>
		public void ApplyTo(string controllerId)
		{
			// GetCartesianSpaces is a deferred query, so each call walks the component's features
			// again.
			if (!GetCartesianSpaces().Any())
			{
				IoC.Get<IMessageService>().AppendMessage(
					Resources.ErrorImportTemplateNoData,
					MessageLevel.Error);
				return;
			}

			ISpaceMonitoringAppServiceOptionProxy spaceMonitoringAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
			// The general space monitoring option must be available. ImportCartesianSpaces checks
			// a separate cartesian option as well.
			if (!spaceMonitoringAppService.EvaluateOption(controllerId))
			{
				IoC.Get<IMessageService>().AppendMessage(
					Resources.ErrorImportTemplateSopSrmRequired,
					MessageLevel.Error);
				return;
			}

			// Inactive spaces are counted as all spaces minus active ones. For example, 16 spaces
			// with 10 active gives 6.
			int inactiveSpaceCount = spaceMonitoringAppService.GetSpaceDtos(controllerId).Count() - spaceMonitoringAppService.GetActiveSpaceDtos(controllerId).Count();

			// With 8 templates and 6 inactive spaces, 2 are missing and the error shows 2. With 4
			// templates the result is -2, so the import goes ahead.
			int missingSpaceCount = GetCartesianSpaces().Count() - inactiveSpaceCount;
			if (missingSpaceCount > 0)
			{
				IoC.Get<IMessageService>().AppendMessage(
					string.Format(Resources.ErrorImportTemplateNotEnoughInactiveSpaces, missingSpaceCount),
					MessageLevel.Error);
				return;
			}

			ImportCartesianSpaces(controllerId);
		}

		/// <inheritdoc cref="ISpaceTemplateContainerWrapper.CreateCartesianSpace"/>
		public ISpaceCartesianTemplateWrapper CreateCartesianSpace()
		{
			return SpaceCartesianTemplateWrapper.CreateNewTemplateSpaceCartesian(component);
		}

		/// <inheritdoc cref="ISpaceTemplateContainerWrapper.GetCartesianSpaces"/>
		public IEnumerable<ISpaceCartesianTemplateWrapper> GetCartesianSpaces()
		{
			// The filter only passes block features, so the Cast cannot fail.
			return component.Features
				.Where(f => f.IsCartesianSafetySpaceTemplate())
				.Cast<IBlockFeature>()
				.Select(SpaceCartesianTemplateWrapper.WrapFeature);
		}

		/// <inheritdoc cref="ICreateAndSelect.Select"/>
		public void Select()
		{
			IoC.Get<ISelectionManager>().SetSelection(component);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Wraps a given component as a safety space container.
		/// </summary>
		/// <param name="component"></param>
		public static ISpaceTemplateContainerWrapper WrapComponent(ISimComponent component)
		{
			return new SpaceTemplateContainerWrapper(component);
		}

		/// <summary>
		/// Looks for spaceCount inactive numbers in ascending order, where each chosen number's
		/// successor is also inactive. If it finds them, the list goes to sequence and the method
		/// returns true; otherwise sequence is null. A number is added only when number+1 is
		/// inactive, and a number without one clears the run. For inactive {2,3,4,7} and spaceCount
		/// 2 this gives [2,3]. For {2,3} it gives nothing, because 3 has no inactive successor.
		/// </summary>
		private static bool FindSeriesOfAvailableSpaces(ISpaceMonitoringAppServiceOptionProxy spaceMonitoringAppService, string controllerId, int spaceCount, out IList<uint> sequence)
		{
			var inactiveSpaceNumbers = spaceMonitoringAppService.GetSpaceDtos(controllerId)
				.Where(space => space.Activation == Enums.SpaceActivation.Inactive)
				.Select(space => space.SpaceNumber).ToList();

			// The successor test and the run building depend on ascending order.
			inactiveSpaceNumbers.Sort();

			var tempSequence = new List<uint>();
			// TakeWhile checks the current length of tempSequence before each element, so the scan
			// stops as soon as enough numbers are collected.
			foreach (var inactiveSpaceNumber in inactiveSpaceNumbers.TakeWhile(inactiveSpaceNumber => tempSequence.Count < spaceCount))
			{
				if (inactiveSpaceNumbers.Contains(inactiveSpaceNumber + 1))
				{
					tempSequence.Add(inactiveSpaceNumber);
				}
				else
				{
					tempSequence.Clear();
				}
			}

			if (tempSequence.Count == spaceCount)
			{
				sequence = tempSequence;
				return true;
			}

			sequence = null;
			return false;
		}

		private static void SetSafetySpaceDataProperty(IPropertyContainer propertyContainer)
		{
			// An existing property is reused; otherwise a constant bool property is created.
			var property = propertyContainer.GetProperty(ContainsSafetySpaceDataPropertyName) ?? propertyContainer.CreateProperty(typeof(bool), PropertyConstraintType.Const, ContainsSafetySpaceDataPropertyName);
			property.Value = true;
			property.IsVisible = false;
		}

		private void ImportCartesianSpaces(string controllerId)
		{
			int spaceCount = GetCartesianSpaces().Count();
			// With no templates there is nothing to import and no service is touched.
			if (spaceCount == 0)
			{
				return;
			}

			ISpaceMonitoringCartesianAppServiceOptionProxy spaceMonitoringAppService =
				IoC.Get<ISpaceMonitoringCartesianAppServiceOptionProxy>();

			if (!spaceMonitoringAppService.EvaluateOption(controllerId))
			{
				IoC.Get<IMessageService>().AppendMessage(
					Resources.ErrorImportTemplateSopRequired,
					MessageLevel.Error);
				return;
			}

			ISpaceMonitoringAppServiceOptionProxy activeSMService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();

			// This is the robot base pose in world coordinates. Each template's world pose is
			// expressed relative to it below.
			Matrix robotToWorld = IoC.Get<Interfaces.IRobotPositionProvider>().GetRobotWorldNode(controllerId).TransformationInWorld;

			Vector3 robotToWorldOrientation = robotToWorld.GetWPR();

			IList<uint> sequenceOfInactiveSpaces;
			// If no such series exists, every inactive number is used, in the order the service
			// returns them.
			if (!FindSeriesOfAvailableSpaces(activeSMService, controllerId, spaceCount, out sequenceOfInactiveSpaces))
			{
				sequenceOfInactiveSpaces = activeSMService.GetSpaceDtos(controllerId)
					.Where(space => space.Activation == Enums.SpaceActivation.Inactive)
					.Select(space => space.SpaceNumber).ToList();
			}

			int spaceNumber = 1;
			foreach (ISpaceCartesianTemplateWrapper spaceTemplate in GetCartesianSpaces())
			{
				// Taking the first number and removing it gives each template its own space
				// number.
				uint usedSpaceId = sequenceOfInactiveSpaces.First();
				sequenceOfInactiveSpaces.Remove(usedSpaceId);

				// Each claimed space becomes always active, cartesian, protected and referenced to
				// the world frame.
				activeSMService.SetSpaceActivation(Enums.SpaceActivation.AlwaysActive, usedSpaceId, controllerId);
				activeSMService.SetRangeType(Enums.SpaceRangeType.Cartesian, usedSpaceId, controllerId);
				activeSMService.SetProtectedSpace(true, usedSpaceId, controllerId);
				spaceMonitoringAppService.SetWorkspaceReference(Enums.SpaceReferenceSystem.World, usedSpaceId, controllerId);

				Vector3 dimension = spaceTemplate.GetDimension();

				// The box runs from the space's origin to the template dimension. A dimension of
				// (1000, 500, 2000) gives a box from 0 to those values on each axis.
				spaceMonitoringAppService.SetMinimumPoint(0.0, 0.0, 0.0, usedSpaceId, controllerId);
				spaceMonitoringAppService.SetMaximumPoint(dimension.X, dimension.Y, dimension.Z, usedSpaceId, controllerId);

				Matrix transformation = spaceTemplate.GetTransformationInWorld();
				// The robot base translation is removed first and then its R, P and W angles are
				// undone about Z, Y and X, the reverse of the order they turn the base in. Changing
				// this order changes the resulting pose.
				transformation.TranslateAbs(robotToWorld.GetP() * -1);
				transformation.RotateAbsZ(-robotToWorldOrientation.Z);
				transformation.RotateAbsY(-robotToWorldOrientation.Y);
				transformation.RotateAbsX(-robotToWorldOrientation.X);

				spaceMonitoringAppService.SetOriginPosition(transformation.Px, transformation.Py, transformation.Pz, usedSpaceId, controllerId);
				// The Z, Y and X components of the relative pose's WPR are passed in that order.
				spaceMonitoringAppService.SetOriginOrientation(transformation.GetWPR().Z, transformation.GetWPR().Y, transformation.GetWPR().X, usedSpaceId, controllerId);

				// A component named Fence with 3 templates gives "Fence #1" to "Fence #3"; with a
				// single template the name is just "Fence".
				string displaySpaceName = spaceCount > 1 ? $"{component.Name} #{spaceNumber}" : $"{component.Name}";
				activeSMService.SetSpaceName(displaySpaceName, usedSpaceId, controllerId);
				spaceNumber++;
			}
		}
		#endregion
	}
}
