/*
 * Builds ranked hardware proposals (drive package combinations, position sensors and force
 * sensors) for a set of kinematic machines from the available controller components, and matches
 * them to controllers. Each public method first derives the required values from the machines and
 * wraps the components in DriveComponents; GetProposals then enumerates drive package combinations
 * of growing size and position sensor combinations of growing size, picks force sensors, drops
 * duplicate package sets, forms every pairing and sorts them with ProposalInfo.CompareTo.
 * GetControllerProposals repeats this for each controller, limiting combination size and ballast
 * resistor power to that controller, then expands each result into a ControllerProposal.
 * GetBestMatchingController filters controllers by pack capacity and resistor power.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Connections.AutoConfiguration;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Connections
{
	/// <summary>
	/// Keeps only the two injected service references; every call builds its own working objects,
	/// so one instance carries no state from one call to the next.
	/// </summary>
	public class MadaAutoConfiguration : IMadaAutoConfiguration
	{
		private readonly IMadaServicesFactory madaFactory;
		private readonly IMadaServices        madaServices;

		public MadaAutoConfiguration
		(
			[NotNull] IMadaServicesFactory madaFactory,
			[NotNull] IMadaServices        madaServices
		)
		{
			this.madaFactory   = madaFactory ?? throw new ArgumentNullException(nameof(madaFactory));
			this.madaServices = madaServices ?? throw new ArgumentNullException(nameof(madaServices));
		}

		public IList<ConfigurationProposal> GetConfigurationProposals
		(
			IEnumerable<IKinematicMachine>     kinematicMachines,
			IEnumerable<IControllerComponent> controllerComponents
		)
		{
			// A sequence that is already a collection is passed as is; any other sequence is
			// materialised once so CalculateRequired gets a countable input.
			RequiredValuesInfo required =
				RequiredValuesInfo.CalculateRequired
				(
					kinematicMachines as ICollection<IKinematicMachine> ?? kinematicMachines.ToList(),
					madaFactory,
					madaServices
				);

			DriveComponents driveComponents =
				DriveComponents.Create
				(
					controllerComponents,
					madaFactory,
					madaServices
				);

			// No controller is passed, so combination sizes run up to the default cap of 4 and no
			// ballast resistor power filter is applied.
			IList<ProposalInfo> proposals = GetProposals(required, driveComponents);

			List<ConfigurationProposal> result = new List<ConfigurationProposal>(proposals.Count);
			result.AddRange(proposals.Select(proposalInfo => proposalInfo.ToConfigurationProposal()));
			return result;
		}

		
		public IDeviceController GetBestMatchingController
		(
			ConfigurationProposal                  configurationProposal,
			IEnumerable<IDeviceController>     availableControllers
		)
		{
			// The fourth argument is null here, whereas GetControllerProposals passes the
			// available ballast resistors.
			List<ControllerInfo> controllerInfos = availableControllers.Select(c => new ControllerInfo(c, madaFactory, madaServices, null)).ToList();
			// The sort order decides the winner: the final FirstOrDefault returns the first
			// controller in this order that survives both filters.
			controllerInfos.Sort();

			// Sums the five pack kinds over each drive component of the proposal; a controller is
			// dropped if its maximum for any single kind is below that sum, e.g. a proposal
			// needing 2 power packs removes a controller allowing 1.
			PowerServoPackCounter counter = new PowerServoPackCounter(configurationProposal, madaFactory, madaServices.EnvironmentContext);
			controllerInfos.RemoveAll(c =>
				c.PowerPackMaxCount < counter.PowerPackCount      ||
				c.ServoPackMaxCount < counter.ServoPackCount      ||
				c.SmallPowerPackMaxCount < counter.SmallPowerPackCount ||
				c.SmallPowerPack400MaxCount < counter.SmallPowerPack400Count ||
				c.SmallServoPackMaxCount < counter.SmallServoPackCount
			);

			// One required power per drive package, in the proposal's package order.
			List<int> requiredResistorPower = configurationProposal.DrivePackages.Select(p => p.MinRequiredBallastResistorPower).ToList();

			// Returns null when no controller passes the pack filter or none can handle the
			// resistor powers.
			return controllerInfos.FirstOrDefault
				(
					c => c.CouldHandleRequiredResistorPower(requiredResistorPower, false)
				)?.Controller;
		}

		/// <summary>
		/// Results are grouped by controller in ControllerInfo sort order, and within a controller
		/// follow the order GetProposals sorted them into; controllers yielding no proposal
		/// contribute nothing.
		/// </summary>
		public IList<ControllerProposal> GetControllerProposals
		(
			ICollection<IKinematicMachine> kinematicMachines,
			ICollection<IControllerComponent>     controllerComponents,
			ICollection<IDeviceController> availableControllers
		)
		{
			RequiredValuesInfo required = RequiredValuesInfo.CalculateRequired
				(
					kinematicMachines,
					madaFactory,
					madaServices
				);

			DriveComponents driveComponents = DriveComponents.Create
				(
					controllerComponents,
					madaFactory,
					madaServices
				);

			List<ControllerInfo> availableControllerInfos = availableControllers
				.Select(c => new ControllerInfo(c, madaFactory, madaServices, driveComponents.BallastResistors)).ToList();
			availableControllerInfos.Sort();

			List<ControllerProposal> proposals = new List<ControllerProposal>();
			foreach (ControllerInfo availableControllerInfo in availableControllerInfos)
			{
				IList<ProposalInfo> controllerSpecificProposals = GetProposals(required, driveComponents, availableControllerInfo);

				if (controllerSpecificProposals.Count != 0)
				{
					// AddRange enumerates the Select at once, so the lambda uses this controller
					// before the loop moves on.
					ControllerInfo info = availableControllerInfo;
					proposals.AddRange
						(
							controllerSpecificProposals.Select
								(
									p => GetControllerProposal
										(
											kinematicMachines,
											info,
											p,
											controllerComponents
										)
								)
						);
				}
			}
			return proposals;
		}

		/// <summary>
		/// Concatenates the decimal hash of each supply in package order, then each package's servo
		/// hashes sorted by hash, and hashes the resulting string. Servo order inside a package
		/// therefore does not change the result, but package order and supply order do.
		/// </summary>
		private static int GetComponentsHash(ICollection<DrivePackageInfo> packages)
		{
			StringBuilder builder = new StringBuilder();
			foreach (DrivePackageInfo package in packages)
			{
				builder.AppendFormat("{0}", package.Supply.GetHashCode());
			}

			foreach (DrivePackageInfo package in packages)
			{
				foreach (ComponentInfo servo in package.Servos.OrderBy(s => s.GetHashCode()))
				{
					builder.AppendFormat("{0}", servo.GetHashCode());
				}
			}

			return builder.ToString().GetHashCode();
		}

		/// <summary>
		/// Capacity is the largest of the three power pack maxima (at least 1), plus DriveBoxCount
		/// times the drive box's own largest maximum. Example: controller maxima 1, 0, 0 and one
		/// drive box with maxima 2, 0, 0 give 1 + 1 * 2 = 3. A null controller or any result
		/// outside 1 to 4 gives 4, so 6 also becomes 4.
		/// </summary>
		private static int GetMaxCombinatoricCount(ControllerInfo controllerInfo)
		{
			if (controllerInfo == null)
				return 4;

			int result = Math.Max
						(
							Math.Max
							(
								Math.Max(1, controllerInfo.PowerPackMaxCount),
								controllerInfo.SmallPowerPackMaxCount
							),
							controllerInfo.SmallPowerPack400MaxCount
						)
			;

			DriveBoxInfo driveBoxInfo = controllerInfo.DriveBox;
			if (driveBoxInfo != null)
			{
				result += controllerInfo.DriveBoxCount * Math.Max
							(
								Math.Max(Math.Max(1,         driveBoxInfo.PowerPackMaxCount),
										 driveBoxInfo.SmallPowerPackMaxCount),
								driveBoxInfo.SmallPowerPack400MaxCount
							);
			}

			if (result < 1 || result > 4)
				return 4;

			return result;
		}

		/// <summary>
		/// Tries combination sizes 1 upward to the controller's capacity and keeps each combination
		/// that is drivable and, when a controller is given, whose resistor power it can handle.
		/// Results accumulate across sizes; the search stops after the first size that yields a
		/// package both exactly matching and preferred for the robot, keeping everything found up
		/// to and including that size.
		/// </summary>
		private static List<FullDrivePackageCombinationInfo> GetPossibleDrivePackages
		(
			DriveComponents     driveComponents,
			ControllerInfo      controller,
			RequiredValuesInfo required
		)
		{
			List<FullDrivePackageCombinationInfo> result = new List<FullDrivePackageCombinationInfo>(25);

			// With no drive packages the empty result makes GetProposals return no proposals.
			if (driveComponents.DrivePackages.Count == 0)
				return result;

			int combinatoricCount = GetMaxCombinatoricCount(controller);
			
			for (int combinationsSize = 1; combinationsSize <= combinatoricCount ; combinationsSize++)
			{
				IList<DrivePackageCombinationInfo> combinationOfPackages = driveComponents.GetDrivePackageCombinations(combinationsSize, controller);
				foreach (DrivePackageCombinationInfo drivePackageCombinationInfo in combinationOfPackages)
				{
					FullDrivePackageCombinationInfo fullPackageCombination = new FullDrivePackageCombinationInfo(drivePackageCombinationInfo, required);
					if (fullPackageCombination.State != DrivePackageCombinationState.NotDrivable)
					{
						if (controller == null || controller.CouldHandleRequiredResistorPower(fullPackageCombination, true))
						{
							result.Add(fullPackageCombination);
						}
					}
				}
				if (result.Count > 0 && result.Any(x => x.IsRobotExactMatchPackage && x.IsRobotPreferedPackage))
				{
					// There is an exact match package - is possible to drive robot without an extra drive box, no combinational packages are needed.
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the preferred sensor types in order, taking the first available sensor of each
		/// type and returning as soon as the channel total covers the requirement. If preferences
		/// run out short, the first available sensor is added again and again. Example: need 3,
		/// preferred type has 2 channels, first sensor has 2: result is that sensor plus the first,
		/// 4 channels. The same component can appear more than once.
		/// </summary>
		private static List<ComponentInfo> GetPossibleForceSensors
		(
			DriveComponents driveComponents,
			int             requiredForceSensorChannels,
			IEnumerable<string>   preferredForceSensors
		)
		{

			List<ComponentInfo> result = new List<ComponentInfo>(2);
			// With no sensors or no required channels the list is empty, and every proposal then
			// carries no force sensors.
			if (driveComponents.ForceSensors.Count == 0 || requiredForceSensorChannels == 0)
				return result;

			int foundForceSensors = 0;
			foreach (string sensor in preferredForceSensors)
			{
				ComponentInfo forceSensor = driveComponents.ForceSensors.FirstOrDefault(c => sensor.Equals(c.Component.ComponentType));
				if (forceSensor != null)
				{
					foundForceSensors += forceSensor.ForceSensorChannels;
					result.Add(forceSensor);
				}

				if (foundForceSensors >= requiredForceSensorChannels)
				{
					return result;
				}
			}

			while (foundForceSensors < requiredForceSensorChannels)
			{
				ComponentInfo forceSensor = driveComponents.ForceSensors.First();
				foundForceSensors += forceSensor.ForceSensorChannels;
				result.Add(forceSensor);
			}

			return result;
		}

		/// <summary>
		/// Returns every combination of the smallest size, from 1 to 4, whose channel sum meets the
		/// requirement, so all entries have the same size. Example: need 6 with 4-channel sensors:
		/// size 1 gives 4, too few; size 2 gives 8, so the qualifying pairs are returned. Empty if
		/// no sensors exist or even size 4 falls short.
		/// </summary>
		private static List<IList<ComponentInfo>> GetPossiblePositionSensors
		(
			DriveComponents driveComponents,
			int                  requiredPositionSensorChannelsCount,
			int                  preferredExternalSensors,
			IList<RdcType> robotPositionSensors
		)
		{
			const int maxPositionSensorCombinationsSize = 4;
			List<IList<ComponentInfo>> result = new List<IList<ComponentInfo>>(maxPositionSensorCombinationsSize);
			if (driveComponents.PositionSensors.Count == 0)
				return result;

			for (int combinationsSize = 1; combinationsSize <= maxPositionSensorCombinationsSize; combinationsSize++)
			{
				foreach (IList<ComponentInfo> combinationOfPositionSensors in driveComponents.GetPositionSensorCombinations(combinationsSize, preferredExternalSensors, robotPositionSensors))
				{
					if (combinationOfPositionSensors.Sum(c => c.PositionSensorChannels) >= requiredPositionSensorChannelsCount)
					{
						result.Add(combinationOfPositionSensors);
					}
				}
				if (result.Count > 0)
				{
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Pairs every remaining drive package combination with every position sensor combination;
		/// the same force sensor list is shared by all pairs. If either list is empty, no proposals
		/// result.
		/// </summary>
		private static IList<ProposalInfo> GetProposals
		(
			RequiredValuesInfo                    required,
			DriveComponents                       driveComponents,
			[CanBeNull] ControllerInfo                  controller = null
		)
		{
			List<IList<ComponentInfo>> positionSensors = GetPossiblePositionSensors
			(
				driveComponents,
				required.RequiredPositionSensorChannelsCount,
				required.PreferredExternalPositionSensorsChannelCount,
				required.RobotPositionSensors
			);

			List<FullDrivePackageCombinationInfo> drivePackages = GetPossibleDrivePackages(driveComponents, controller, required);

			IList<ComponentInfo> forceSensors = GetPossibleForceSensors
			(
				driveComponents,
				required.RequiredForceSensorChannelsCount,
				required.PreferredForceSensors
			);

			// Runs before pairing so each distinct package set is paired with the sensor
			// combinations only once.
			RemoveDuplicates(drivePackages);

			List<ProposalInfo> proposals = new List<ProposalInfo>(positionSensors.Count * drivePackages.Count);
			foreach (FullDrivePackageCombinationInfo fullDrivePackageCombinationInfo in drivePackages)
			{
				foreach (IList<ComponentInfo> sensorCombination in positionSensors)
				{
					proposals.Add
					(
						new ProposalInfo
						(
							fullDrivePackageCombinationInfo,
							sensorCombination,
							forceSensors,
							required.PreferredExternalPositionSensorsChannelCount
						)
					);
				}
			}

			proposals.Sort();
			return proposals;
		}
		
		/// <summary>
		/// Walks backwards so RemoveAt never shifts entries not yet visited. The last occurrence of
		/// each hash is visited first and kept; earlier ones are removed. Example: hashes [a, b, a]
		/// become [b, a].
		/// </summary>
		private static void RemoveDuplicates(IList<FullDrivePackageCombinationInfo> packages)
		{
			HashSet<int> uniqueComponents = new HashSet<int>();

			for (int i = packages.Count -1; i >= 0; i--)
			{
				FullDrivePackageCombinationInfo package = packages[i];
				int packageHash = GetComponentsHash(package.DrivePackages);
				if (uniqueComponents.Contains(packageHash))
				{
					packages.RemoveAt(i);
				}
				else
				{
					uniqueComponents.Add(packageHash);
				}
			}
		}

		/// <summary>
		/// Splits the proposal into the controller's own components, the drive package components,
		/// the position sensors and dynamic extras (controller and machine additional components,
		/// position trackers, force sensors), and flags whether the resistor set was replaced.
		/// </summary>
		private ControllerProposal GetControllerProposal
		(
			IEnumerable<IKinematicMachine> kinematicMachines,
			ControllerInfo           controller,
			ProposalInfo             proposal,
			ICollection<IControllerComponent> availableComponents
		)
		{
			List<IControllerComponent> packageComponents = new List<IControllerComponent>(6);
			foreach (DrivePackageInfo drivePackageInfo in proposal.DrivePackage.DrivePackages)
			{
				packageComponents.AddRange(drivePackageInfo.AllComponents.Select(c => c.Component));
			}

			List<IControllerComponent> dynamicComponents = new List<IControllerComponent>(3);
			IControllerParametersKrc parameters = madaFactory.GetParameters<IControllerParametersKrc>(controller.Controller, madaServices.EnvironmentContext);
			if (parameters.AdditionalComponents.Value != null && parameters.AdditionalComponents.Value.Length != 0)
			{
				foreach (string additionalComponent in parameters.AdditionalComponents.Value)
				{
					// Matches the exact Name first and falls back to SimpleName; names matching no
					// available component are skipped without error.
					IControllerComponent comp =
						availableComponents.FirstOrDefault(a => a.Name == additionalComponent) ??
						availableComponents.FirstOrDefault(a => a.SimpleName() == additionalComponent)
					;
					if(comp != null)
						dynamicComponents.Add(comp);
				}
			}

			// The tracker is looked up once and the same instance is added once per tracker each
			// machine needs, so it can appear many times.
			IControllerComponent positionTracker = availableComponents.FirstOrDefault(c => c.ComponentType == "PositionTracker");
			foreach (IKinematicMachine kinematicMachine in kinematicMachines)
			{
				if (positionTracker != null)
				{
					for (int i = 1; i <= PositionSensorHelper.GetPositionTrackerCount(kinematicMachine, madaServices); i++)
					{
						dynamicComponents.Add(positionTracker);
					}
				}

				if (kinematicMachine.PropertiesRoot.Properties.Contains("AdditionalComponents"))
				{
					IPropertyDescription prop = kinematicMachine.PropertiesRoot.GetProperty("AdditionalComponents");
					// Only a string array is used; a null value or any other type leaves the
					// machine's extras out.
					if (prop.Value != null && prop.Value.GetType() == typeof(string[]))
					{
						foreach (string component in (string[])prop.Value)
						{
							IControllerComponent comp =
								availableComponents.FirstOrDefault(a => a.Name == component) ??
								availableComponents.FirstOrDefault(a => a.SimpleName() == component)
							;
							if (comp != null)
								dynamicComponents.Add(comp);
						}
					}
				}
			}

			// A copy, so the adds and removals below leave the controller's own component
			// collection unchanged.
			List<IControllerComponent> controllerComponents = controller.Controller.ControllerComponents.ToList();

			if (proposal.DrivePackage.State == DrivePackageCombinationState.DrivableWithDriveBox)
			{
				/// add a ballast resistor for each selected drive box
				for (int i = 0; i < proposal.DrivePackage.DriveBoxRequiredBallastResistor.Count ; i++)
				{
					// Adds the drive box's default resistor per required entry; nothing is added
					// when no component has that name.
					IControllerComponent resistor = availableComponents.FirstOrDefault(x => x.Name == controller.DriveBox.DefaultBallastResistor);
					if (resistor != null)
					{
						controllerComponents.Add(resistor);
					}
				}
			}

			bool exactOrBalanced = false;
			// When the controller's components cannot cover the required resistor power, every
			// component of the BallastResistorPack type is removed, including any just added above
			// if they carry that type, and the controller's own resistor choice for this package
			// combination takes their place.
			if (!controller.CouldHandleRequiredResistorPower(proposal.DrivePackage, false))
			{
				controllerComponents.RemoveAll(c => c.ComponentType == "BallastResistorPack");
				/// add standard combination of the controller for the required resistor power as additional components.

				controllerComponents.AddRange(controller.GetResistors(proposal.DrivePackage));
				exactOrBalanced = true;
			}

			foreach (ComponentInfo forceSensor in proposal.ForceSensors)
			{
				dynamicComponents.Add(forceSensor.Component);
			}

			// The exact flag needs the package combination to be both an exact and a preferred
			// match for the robot.
			return new ControllerProposal
					(
						controller.Controller,
						controllerComponents,
						packageComponents,
						proposal.PositionSensors.Select(c => c.Component).ToList(),
						dynamicComponents,
						proposal.DrivePackage.IsRobotPreferedPackage && proposal.DrivePackage.IsRobotExactMatchPackage,
						exactOrBalanced
					)
				;
		}

		/// <summary>
		/// One candidate pairing of a drive package combination with one position sensor
		/// combination; its CompareTo defines the ranking GetProposals sorts by.
		/// </summary>
		private class ProposalInfo : IComparable<ProposalInfo>
		{
			/// <summary>
			/// Total component count over all drive packages, computed once in the constructor and
			/// used as a tie breaker.
			/// </summary>
			private readonly int                               driveComponentsCount;

			private readonly FullDrivePackageCombinationInfo    drivePackage;
			private readonly IList<ComponentInfo> forceSensors;
			private readonly IList<ComponentInfo> positionSensors;
			private readonly int                               requiredExternalSensorChannels;

			/// <summary>
			/// Lazy caches filled on first use during sorting; valid because the sensor list is
			/// fixed after construction.
			/// </summary>
			private          int?                              externalPositionSensorChannels;
			private          int?                              positionSensorOrder;

			public ProposalInfo
			(
				FullDrivePackageCombinationInfo            drivePackage,
				IEnumerable<ComponentInfo> positionSensors,
				IEnumerable<ComponentInfo> forceSensors,
				int preferredExternalPositionSensorsChannelCount
			)
			{
				this.drivePackage              = drivePackage;
				requiredExternalSensorChannels = preferredExternalPositionSensorsChannelCount;
				// Sorted by channel count ascending, which sets the sensor order in
				// ToConfigurationProposal and ToString.
				this.positionSensors           = positionSensors.OrderBy(p => p.PositionSensorChannels).ToList();
				driveComponentsCount = 0;
				foreach (DrivePackageInfo packageInfo in drivePackage.DrivePackages)
				{
					driveComponentsCount += packageInfo.AllComponents.Count;
				}
				
				this.forceSensors = forceSensors.OrderBy(p => p.ForceSensorChannels).ToList();
			}

			public int CompareTo(ProposalInfo other)
			{
				// Applies only when exactly one side meets the required external channel count;
				// the side with more external channels then sorts first. Example: required 2, this
				// has 2, other has 0: 0.CompareTo(2) is -1, so this comes first.
				if (requiredExternalSensorChannels > 0 && (ExternalPositionSensorChannels < requiredExternalSensorChannels || other.ExternalPositionSensorChannels < requiredExternalSensorChannels)
					&& (ExternalPositionSensorChannels >= requiredExternalSensorChannels || other.ExternalPositionSensorChannels >= requiredExternalSensorChannels))
				{
					// Prefer more external channels that the number of the required ones.
					return other.ExternalPositionSensorChannels.CompareTo(ExternalPositionSensorChannels);
				}

				// The result is negated so true sorts before false: exact matches first, then
				// preferred packages.
				int result = drivePackage.IsRobotExactMatchPackage.CompareTo(other.DrivePackage.IsRobotExactMatchPackage);

				if (result != 0)
				{
					return -result;
				}

				result = drivePackage.IsRobotPreferedPackage.CompareTo(other.DrivePackage.IsRobotPreferedPackage);

				if (result != 0)
				{
					return -result;
				}

				IList<DrivePackageInfo> thisPackages = drivePackage.DrivePackages;
				IList<DrivePackageInfo> otherPackages = other.drivePackage.DrivePackages;

				// From here on smaller values sort first: fewer packages, fewer components, fewer
				// position sensors, fewer supply current entries, lower supply and servo current
				// sums.
				result = thisPackages.Count.CompareTo(otherPackages.Count);

				if (result != 0)
				{
					return result;
				}

				result = driveComponentsCount.CompareTo(other.driveComponentsCount);

				if (result != 0)
				{
					return result;
				}

				result = positionSensors.Count.CompareTo(other.positionSensors.Count);

				if (result != 0)
				{
					return result;
				}

				result = thisPackages.Sum(x => x.Supply.Currents.Length).CompareTo
												(
													otherPackages.Sum(x => x.Supply.Currents.Length)
												);
				if (result != 0)
				{
					return result;
				}

				result = thisPackages.Sum(x => x.Supply.CurrentsSum).CompareTo
												(
													otherPackages.Sum(x => x.Supply.CurrentsSum)
												);
				if (result != 0)
				{
					return result;
				}

				result = thisPackages.Sum(x => x.ServoCurrentsSum).CompareTo
					(
						otherPackages.Sum(x => x.ServoCurrentsSum)
					);
				if (result != 0)
				{
					return result;
				}

				// Last tie breaker; lower position sensor order wins.
				return PositionSensorOrder.CompareTo(other.PositionSensorOrder);
			}

			public FullDrivePackageCombinationInfo DrivePackage => drivePackage;

			public IEnumerable<ComponentInfo> ForceSensors => forceSensors;

			public IEnumerable<ComponentInfo> PositionSensors => positionSensors;

			/// <summary>
			/// Sums the channels of external-type position sensors only.
			/// </summary>
			private int ExternalPositionSensorChannels
			{
				get
				{
					if (!externalPositionSensorChannels.HasValue)
					{
						externalPositionSensorChannels = 0;
						foreach (ComponentInfo component in PositionSensors.Where
							(
								s => s.Type == DriveComponentType.PositionSensorExternal
							)
						)
						{
							externalPositionSensorChannels += component.PositionSensorChannels;
						}
					}
					return externalPositionSensorChannels.Value;
				}
			}

			/// <summary>
			/// Standard and micro sensors count the fixed channel count of their RDC type rather
			/// than the component's own value; other sensors count their own channels.
			/// </summary>
			private int PositionSensorOrder
			{
				get
				{
					if (!positionSensorOrder.HasValue)
					{
						positionSensorOrder = 0;
						foreach (ComponentInfo component in positionSensors)
						{
							if (component.Type == DriveComponentType.PositionSensorStandard)
							{
								positionSensorOrder += RdcType.StandardV2.PositionSensorChannelCount();
							}
							else if (component.Type == DriveComponentType.PositionSensorMicro)
							{
								positionSensorOrder += RdcType.Micro.PositionSensorChannelCount();
							}
							else
							{
								positionSensorOrder += component.PositionSensorChannels;
							}
						}
					}
					return positionSensorOrder.Value;
				}
			}

			/// <summary>
			/// Relies on MinRequiredBallastResistor having an entry at each drive package's index;
			/// all collections are returned read only.
			/// </summary>
			public ConfigurationProposal ToConfigurationProposal()
			{
				IList<DrivePackageProposal> drivePackages =
					new List<DrivePackageProposal>(drivePackage.DrivePackages.Count);
				for (int i = 0; i < drivePackage.DrivePackages.Count; i++)
				{
					DrivePackageInfo drivePackageInfo = drivePackage.DrivePackages[i];
					int minBallastResistorPower = drivePackage.MinRequiredBallastResistor[i].Power;
					List<IControllerComponent> servoList = new List<IControllerComponent>(drivePackageInfo.Servos.Count);
					servoList.AddRange(drivePackageInfo.Servos.Select(s => s.Component));
					drivePackages.Add
					(
						new DrivePackageProposal
						(
							drivePackageInfo.Supply.Component,
							minBallastResistorPower,
							new ReadOnlyCollection<IControllerComponent>(servoList)
						)
					)
					;
				}

				List<IControllerComponent> positionSensorsList =
					new List<IControllerComponent>(positionSensors.Count);
				positionSensorsList.AddRange(positionSensors.Select(p => p.Component));
				List<IControllerComponent> forceSensorList =
					new List<IControllerComponent>(forceSensors.Count);
				forceSensorList.AddRange(forceSensors.Select(f => f.Component));
				return
					new ConfigurationProposal
					(
						new ReadOnlyCollection<DrivePackageProposal>(drivePackages),
						new ReadOnlyCollection<IControllerComponent>(positionSensorsList),
						new ReadOnlyCollection<IControllerComponent>(forceSensorList)
					)
				;
			}

			/// <summary>
			/// The separator is added only when the builder already holds text, so an empty package
			/// string leaves no leading comma.
			/// </summary>
			public override string ToString()
			{
				StringBuilder nameBuilder = new StringBuilder();
				nameBuilder.Append(drivePackage);
				foreach (ComponentInfo positionSensor in positionSensors)
				{
					if (nameBuilder.Length > 0)
						nameBuilder.Append(", ");
					nameBuilder.Append(positionSensor.Component.DisplayName);
				}
				return nameBuilder.ToString();
			}
		}

		/// <summary>
		/// Totals the five pack kinds over each drive component of a proposal; the values are fixed
		/// after construction.
		/// </summary>
		private class PowerServoPackCounter
		{
			public PowerServoPackCounter(ConfigurationProposal proposal, IMadaServicesFactory madaFactory, IEnvironmentContext environmentContext)
			{
				foreach (IControllerComponent component in proposal.DriveComponents)
				{
					IControllerComponentParameters parameters = madaFactory.GetParameters<IControllerComponentParameters>(component, environmentContext);
					ServoPackCount += parameters.ServoPackCount.Value;
					SmallServoPackCount += parameters.SmallServoPackCount.Value;
					PowerPackCount += parameters.PowerPackCount.Value;
					SmallPowerPackCount += parameters.SmallPowerPackCount.Value;
					SmallPowerPack400Count += parameters.SmallPowerPack400Count.Value;
				}
			}

			public int PowerPackCount { get; private set; }

			public int ServoPackCount { get; private set; }

			public int SmallPowerPack400Count { get; private set; }

			public int SmallPowerPackCount { get; private set; }

			public int SmallServoPackCount { get; private set; }

			public override string ToString() =>  $@"PowerPackCount: {PowerPackCount}, ServoPackCount: {ServoPackCount}, SmallPowerPackCount: {
					SmallPowerPackCount}, SmallPowerPack400Count: {SmallPowerPack400Count}, SmallServoPackCount: {SmallServoPackCount}";
		}
	}
}
