/*
 * Builds the KRCAxes configuration file for the current device controller and registers it with
 * the file model. GenerateMadaFile first checks each kinematic machine's minimal version and
 * rejects decouplable axes that have an activated brake test. It then walks the controller's
 * kinematic nodes grouped by coupling group, giving one drive number to each group that yields an
 * entry and recording that number per master drive. After that it fills model control data,
 * measure channels, position tracker sensors and the brake test block on the file held in a field,
 * so the drive-entry helpers only work once GenerateMadaFile has created that file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.BrakeTest;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.ViewModel;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class KrcAxesFileGenerator : MadaFileGenerator
	{
		private readonly IBrakeTestConfigurationAccessor brakeTestConfigurationAccessor;
		/// <summary>
		/// Assigned at the start of GenerateMadaFile; the single-node GenerateDriveEntries adds
		/// axis elements to it, so that helper fails if it runs before the assignment.
		/// </summary>
		private KrcAxesFile krcAxesFile;

		public KrcAxesFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, [NotNull] IBrakeTestConfigurationAccessor brakeTestConfigurationAccessor) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
		{
			this.brakeTestConfigurationAccessor = brakeTestConfigurationAccessor ?? throw new ArgumentNullException(nameof(brakeTestConfigurationAccessor));
		}

		internal bool FastMeasuringEnabled => MadaServices.IsFastMeasuringEnabled(DeviceController);

		public virtual IDictionary<IDrive, int> GenerateMadaFile()
		{
			// The manifest points at the same controller path that the file itself is created
			// with.
			var krcAxesManifest = new ExternalFileManifest
			{
				ElementType = "Config",
				ActionParameter = "Config:\\User\\Common\\Mada\\KRCAxes.xml",
				AdditionType = ExternalFileAdditionType.KrcAxesFile
			};
			krcAxesFile = new KrcAxesFile(GetVersion(DeviceController), "Config:\\User\\Common\\Mada\\KRCAxes.xml", VersionToGenerateFor)
			{
				Manifest = krcAxesManifest
			};

			// Maps each master drive to its drive number; Dictionary.Add throws if the same drive
			// is reached twice.
			var driveDict = new Dictionary<IDrive, int>();
			var kinematicMachines = DeviceController.ActiveDevices.OfType<IKinematicMachine>().ToList();
			foreach (var kinematicMachine in kinematicMachines)
			{
				// Every machine is checked before anything is added to the file, so an invalid
				// machine stops generation early.
				ElementVersionCheck.HasMinimalMadaVersion(kinematicMachine, throwOnInvalid: true);
			}

			CheckUncouplingEnabledAxesHaveBrakeTestDeactivated(kinematicMachines);

			var nodesGroupedByCouplingGroups = GetNodesGroupedByCouplingGroups();
			// Numbers start at 1 and advance only when a group produced an entry, so they stay
			// contiguous: groups A (entry), B (conveyors only, nothing) and C (entry) get 1, none
			// and 2, and every node of one coupling group shares a number.
			var driveId = 1;
			foreach (var groupedNodes in nodesGroupedByCouplingGroups)
			{
				if (GenerateDriveEntries(groupedNodes, driveDict, driveId))
				{
					driveId++;
				}
			}

			GenerateModelControlData(krcAxesFile);

			GenerateFastMeasuring(krcAxesFile);
			GenerateSensors(kinematicMachines, krcAxesFile);
			GenerateBrakeTestEntry(krcAxesFile);

			// The file reaches the model only after every section was filled; an exception in any
			// step leaves the model without it.
			MadaFileModel.AddFile(krcAxesFile);

			return driveDict;
		}

		/// <summary>
		/// Converts the zero-based source channel to a one-based string: index 0 gives "1", and a
		/// machine without a matching link also gets "1".
		/// </summary>
		private static string ComputeMeasureChannelId(IKinematicMachine machine)
		{
			var fastMeasuringLink = GetFastMeasuringLink(machine);
			return fastMeasuringLink == null ?
				"1" :
				string.Format(CultureInfo.InvariantCulture, "{0}", fastMeasuringLink.SourceChannelIndex + 1);
		}

		/// <summary>
		/// Returns the first FastMeasuring connection whose source is a controller component of one
		/// of the listed types; connections with any other source are skipped, and null means none
		/// matched.
		/// </summary>
		private static IInterfaceConnection GetFastMeasuringLink(IKinematicMachine machine)
		{
			foreach (var connection in machine.GetConnections<IInterfaceConnection>(
												"FastMeasuring"))
			{
				var controllerComponent = connection.Source as IControllerComponent;
				if (controllerComponent == null)
				{
					continue;
				}

				// The CIB, CIBsr and KSP devices are relevant for fast measuring
				if (controllerComponent.ComponentType == "CIB" ||
					controllerComponent.ComponentType == "CIBsr" ||
					controllerComponent.ComponentType == "KSP-300-6" ||
					controllerComponent.ComponentType == "KSP-300-4" ||
					controllerComponent.ComponentType == "KSP-300-2" ||
					controllerComponent.ComponentType == "KSP-600-3L" ||
					controllerComponent.ComponentType == "KSP-600-6S" ||
					controllerComponent.ComponentType == "KSP-600-6M" ||
					controllerComponent.ComponentType == "KSP-600-6L" ||
					controllerComponent.ComponentType == "KSP-600-7S" ||
					controllerComponent.ComponentType == "KSP-600-7M" ||
					controllerComponent.ComponentType == "KSP-600-7L" ||
					controllerComponent.ComponentType == "KSP-600-7L (Mode: 5+1 Axes)" ||
					controllerComponent.ComponentType == "KSP-600-6L (Mode: 5 Axes)")
				{
					return connection;
				}
			}

			return null;
		}

		/// <summary>
		/// Considers only nodes of non-conveyor machines that allow decoupling, and if any of them
		/// has Mada/Krc/BrakeTestActivated set, passes the whole list to a single exception helper
		/// so all offending axes are reported together.
		/// </summary>
		private void CheckUncouplingEnabledAxesHaveBrakeTestDeactivated(IEnumerable<IKinematicMachine> kinematicMachines)
		{
			var uncouplingEnabledKinematicNodes = kinematicMachines.Where(machine => !MadaServices.IsConveyor(machine))
				.SelectMany(machine => machine.KinematicNodes)
				.Where(kinematicNode => kinematicNode.DecouplingPossible);

			var uncouplingEnabledKinematicNodesWithBrakeTestEnabled = new List<IKinematicNode>();
			foreach (var uncouplingEnabledKinematicNode in uncouplingEnabledKinematicNodes)
			{
				if (uncouplingEnabledKinematicNode.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated"))
				{
					uncouplingEnabledKinematicNodesWithBrakeTestEnabled.Add(uncouplingEnabledKinematicNode);
				}
			}

			if (uncouplingEnabledKinematicNodesWithBrakeTestEnabled.Any())
			{
				GeneratorExceptions.ThrowUncouplingEnabledAxisWithActivatedBrakeTestException(uncouplingEnabledKinematicNodesWithBrakeTestEnabled);
			}
		}

		private void GenerateBrakeTestEntry(KrcAxesFile krcAxes)
		{
			//The brake test configuration is not necessary for MADA version smaller than 8.4
			if (VersionToGenerateFor < new Version(8, 4))
			{
				return;
			}

			// The configuration is read first; if the controller has none stored, the read one is
			// written back inside an object-store transaction that EndUpdate commits, and only
			// then are its values copied into the file.
			try
			{
				var configuration = this.brakeTestConfigurationAccessor.GetBrakeTestConfiguration(this.DeviceController, true, true);
				if (!this.brakeTestConfigurationAccessor.IsConfigured(this.DeviceController))
				{
					using (var transaction = new OsTrans(this.DeviceController))
					{
						this.brakeTestConfigurationAccessor.SetBrakeTestConfiguration(this.DeviceController, configuration);
						transaction.EndUpdate();
					}
				}

				krcAxes.Braketest.Activated = configuration.BrakeTestEnabled;
				krcAxes.Braketest.TestCycleTime = configuration.BrakeTestCycleTime;
				krcAxes.Braketest.AxesActivated = configuration.ActivatedAxesBitMask;
			}
			catch (SimulatedAxesWithActivatedBrakeTestException exception)
			{
				GeneratorExceptions.ThrowSimulatedAxisWithActivatedBrakeTestException(exception.SimulatedAxesWithActivatedBrakeTest);
			}
			catch (TestCycleTimeOutOfValidRangeException)
			{
				GeneratorExceptions.ThrowTestCycleTimeOutOfValidRangeException();
			}
			catch (TestCycleTimeInvalidDecimalPlacesException)
			{
				GeneratorExceptions.ThrowTestCycleTimeInvalidDecimalPlacesException();
			}
		}

		/// <summary>
		/// Skips nodes of conveyor machines and hands every other node the same driveId; the
		/// non-short-circuiting |= makes sure each node is processed even after one already
		/// returned true.
		/// </summary>
		private bool GenerateDriveEntries(IEnumerable<IKinematicNode> groupedNodes, IDictionary<IDrive, int> driveDict, int driveId)
		{
			bool returnValue = false;
			foreach (var kinematicNode in groupedNodes)
			{
				if (!MadaServices.IsConveyor(kinematicNode.KinematicMachine))  // No external devices (conveyors) for now
				{
					returnValue |= GenerateDriveEntries(kinematicNode, driveDict, driveId);
				}
			}

			return returnValue;
		}


		/// <summary>
		/// Returns false only when the node has no master drive. Otherwise the drive is recorded,
		/// and an axis element is added unless the first branch applies: ID is the drive number,
		/// mode StandAlone, Coupling follows DecouplingPossible, and the StandAlone child is named
		/// by the node identifier.
		/// </summary>
		private bool GenerateDriveEntries(IKinematicNode kinematicNode, IDictionary<IDrive, int> driveDict, int driveId)
		{
			var parameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(kinematicNode, EnvironmentContext);

			// A node with a master drive that is not driven by the KRC interpolator and has no EMI
			// interface still takes a drive number, but gets no axis element.
			if (kinematicNode.MasterDrive != null && parameters.Interpolator.Value != "KRC" && !parameters.EmiInterfaceEnabled.Value)
			{
				driveDict.Add(kinematicNode.MasterDrive, driveId);
				return true;
			}

			var id = kinematicNode.GetIdentifier();
			if (kinematicNode.MasterDrive == null)
			{
				return false;
			}

			var driveIdString = driveId.ToString(CultureInfo.InvariantCulture);
			var axisElement = new KrcAxesAxisElement()
			{
				ID = driveIdString,
				Mode = "StandAlone",
				Coupling = kinematicNode.DecouplingPossible,
				StandAlone = new KrcAxesStandAloneElement(new System.Xml.Linq.XElement("StandAlone", new System.Xml.Linq.XAttribute("Name", id)))
			};
			// Force-controlled nodes switch the control type; all others keep the element's
			// default.
			if (ForceSensorHelper.IsForceControlled(kinematicNode))
			{
				axisElement.ControlType = "PositionForceControl";
			}

			krcAxesFile.Axes.Add(axisElement);
			driveDict.Add(kinematicNode.MasterDrive, driveId);
			return true;
		}

		/// <summary>
		/// The counter rises for every FastMeasuringInputLink of every fast measuring device,
		/// enabled or not, in component order. On C5 controllers that count becomes the channel
		/// number, so a disabled first link and an enabled second one yield channel 2; other
		/// generations use the link's sink channel index.
		/// </summary>
		private void GenerateFastMeasuring(KrcAxesFile krcAxes)
		{
			var fastMeasuringId = 0;

			if (!MadaServices.IsFastMeasuringEnabled(DeviceController))
			{
				return;
			}

			foreach (IControllerComponent controllerComponent in DeviceController.ControllerComponents)
			{
				if (MadaServices.IsFastMeasuringDevice(controllerComponent))
				{
					foreach (IInterfaceConnection connection in controllerComponent.GetConnections<IInterfaceConnection>(
				   "FastMeasuringInputLink"))
					{
						fastMeasuringId++;

						if (connection.IsEnabled)
						{
							if (string.Equals(controllerComponent.DeviceController.ControllerGeneration, "C5", StringComparison.CurrentCultureIgnoreCase))
							{
								krcAxes.MeasureChannels.MeasureChannel.Add(
							   new KrcAxesMeasureChannelElement(fastMeasuringId));
							}
							else
							{
								krcAxes.MeasureChannels.MeasureChannel.Add(new KrcAxesMeasureChannelElement(connection.SinkChannelIndex));
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Only for firmware 9.0 or newer, and only for the first robot found. The machine's
		/// control parameter is passed through ControllerTypeCorrector before it serves as the
		/// default for nodes without their own setting.
		/// </summary>
		private void GenerateModelControlData(KrcAxesFile axesFile)
		{
			if (DeviceController.GetFirmwareVersion() >= new Version(9, 0))
			{
				var kinematicMachine = MadaServices.GetRobotsFromDeviceController(DeviceController).FirstOrDefault();

				var kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, EnvironmentContext);
				var controlParameterEnumKrc = kinematicMachineParameters.ControlParameter.Value;

				var controllerTypeCorrector = new ControllerTypeCorrector();
				controllerTypeCorrector.Correct(kinematicMachine, ref controlParameterEnumKrc);

				var modelBasedKinematicNodes = GetModelBasedKinematicNodes(kinematicMachine, controlParameterEnumKrc);
				SetModelControlData(axesFile, modelBasedKinematicNodes, kinematicMachineParameters);
			}
		}

		/// <summary>
		/// A conveyor gets at most one sensor, found on the machine itself and tagged with its fast
		/// measuring channel. Other machines get one sensor per drive of each node that has a
		/// position tracker, with no measure channel id.
		/// </summary>
		private void GenerateSensor(KrcAxesFile krcAxes, IKinematicMachine machine)
		{
			if (MadaServices.IsConveyor(machine))
			{
				var measureChannelId = ComputeMeasureChannelId(machine);
				var positionTrackerSensor = GetPositionTrackerSensorElement(machine, measureChannelId);
				if (positionTrackerSensor != null)
				{
					krcAxes.Sensors.Add(positionTrackerSensor);
				}
			}
			else
			{
				foreach (var kinematicNode in machine.KinematicNodes)
				{
					foreach (var drive in kinematicNode.GetDrives())
					{
						var positionTrackerSensor = GetPositionTrackerSensorElement(drive);
						if (positionTrackerSensor != null)
						{
							krcAxes.Sensors.Add(positionTrackerSensor);
						}
					}
				}
			}
		}

		private void GenerateSensors(IEnumerable<IKinematicMachine> kinematicMachines, KrcAxesFile krcAxes)
		{
			foreach (var machine in kinematicMachines)
			{
				GenerateSensor(krcAxes, machine);
			}
		}

		/// <summary>
		/// A node's own ModelControlled parameter wins when it exists; otherwise the node counts as
		/// model controlled when the machine's control parameter is MODEL. A null machine yields an
		/// empty map.
		/// </summary>
		private Dictionary<IKinematicNode, bool> GetModelBasedKinematicNodes(IKinematicMachine kinematicMachine, ControlParameterEnumKrc controlParameterEnumKrc)
		{
			var modelBasedKinematicNodes = new Dictionary<IKinematicNode, bool>();
			var kinematicNodes = kinematicMachine?.KinematicNodes;
			if (kinematicNodes == null)
			{
				return modelBasedKinematicNodes;
			}
			foreach (var kinematicNode in kinematicNodes)
			{
				var parameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(kinematicNode, MadaServices.EnvironmentContext);
				bool kinematicNodeIsModelControlled;
				if (parameters.ModelControlled.Exists)
				{
					kinematicNodeIsModelControlled = parameters.ModelControlled.Value;
				}
				else
				{
					kinematicNodeIsModelControlled = (controlParameterEnumKrc == ControlParameterEnumKrc.MODEL);
				}

				modelBasedKinematicNodes.Add(kinematicNode, kinematicNodeIsModelControlled);
			}

			return modelBasedKinematicNodes;
		}

		/// <summary>
		/// Decouplable nodes are pooled by CouplingGroupId, while every other node gets a group of
		/// its own under a fresh GUID key that cannot collide with another group.
		/// </summary>
		private IEnumerable<IList<IKinematicNode>> GetNodesGroupedByCouplingGroups()
		{
			var kinematicNodeDictionary = new Dictionary<string, IList<IKinematicNode>>();

			foreach (var kinematicNode in MadaServices.GetKinematicNodeSequence(DeviceController))
			{
				if (kinematicNode.DecouplingPossible)
				{
					var couplingGroupId = kinematicNode.CouplingGroupId;
					if (!kinematicNodeDictionary.ContainsKey((couplingGroupId)))
					{
						kinematicNodeDictionary[couplingGroupId] = new List<IKinematicNode>();
					}
					kinematicNodeDictionary[couplingGroupId].Add(kinematicNode);
				}
				else
				{
					kinematicNodeDictionary[Guid.NewGuid().ToString()] = new List<IKinematicNode> { kinematicNode };
				}
			}

			return kinematicNodeDictionary.Values;
		}

		/// <summary>
		/// Looks for the first component of type PositionTracker connected through
		/// ResolverMotorLink and returns null when there is none.
		/// </summary>
		private KrcAxesSensorElement GetPositionTrackerSensorElement(INamedDomainObject domainObject, string measureChannelId = null)
		{
			KrcAxesSensorElement sensorElement = null;
			var positionTracker = domainObject.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault(c => c.ComponentType == "PositionTracker");

			if (positionTracker != null)
			{
				sensorElement = new KrcAxesSensorElement
				{
					ID = string.Format(CultureInfo.InvariantCulture, "{0}", MadaServices.GetPositionTrackerId(positionTracker)),
					MeasureChannelId = measureChannelId
				};
			}
			return sensorElement;
		}

		/// <summary>
		/// Nothing is written when the file has no ModelControlData element.
		/// </summary>
		private void SetModelControlData(KrcAxesFile krcAxes, Dictionary<IKinematicNode, bool> modelBasedKinematicNodes, IKinematicMachineParametersKrc kinematicMachineParametersKrc)
		{
			if (krcAxes.ModelControlData == null)
			{
				return;
			}

			// Each entry sets the bit at its enumerated position: flags true, false, true give 1 |
			// 4 = 5. Only the first eight entries can set a bit, since 1 << 8 is 256, which
			// becomes 0 after the byte cast.
			byte axesActivatedByteValue = 0;
			for (var index = 0; index < modelBasedKinematicNodes.Count; index++)
			{
				if (modelBasedKinematicNodes.ElementAt(index).Value)
				{
					axesActivatedByteValue |= (byte)(1 << index);
				}
			}

			krcAxes.ModelControlData.IsActive = true;
			krcAxes.ModelControlData.AxesActivated = axesActivatedByteValue;
			// A configured file name wins; otherwise the element's default gain table name is
			// used.
			krcAxes.ModelControlData.GainTabFile = kinematicMachineParametersKrc.ModelControlledFileName.Exists ? kinematicMachineParametersKrc.ModelControlledFileName.Value : KrcAxesModelControlDataElement.DefaultGaintabBin;
		}
	}
}
