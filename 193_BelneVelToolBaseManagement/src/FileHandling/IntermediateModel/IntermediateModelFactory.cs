/*
 * Builds a Controller model for one robot from the tool-base management data and attaches each
 * tool and base to a Machine. CreateModel resets the per-call state and adds the robot first. It
 * then adds the controller's own external machines, then tools, bases and zombies. Last, it copies
 * into the local machine list any parent machine that was registered on another controller. Each
 * foreign device controller gets one cached Controller, on which machines are deduplicated by
 * GetOrBuildUpMachine. Every newly registered machine takes its Index from one shared counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.ToolBaseManagement.Contracts;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	/// <summary>
	/// Builds the Controller model for one robot. Controllers created for other devices are cached
	/// for the duration of one CreateModel call.
	/// </summary>
	public class IntermediateModelFactory
	{
		#region Fields

		private readonly ICooperationManager cooperationManager;
		private readonly IMeasurementDataAccessor measurementDataAccessor;
		private readonly IObjectTransformer objectTransformer;
		private readonly IToolBaseManagement toolBaseManagement;

		private Dictionary<IDeviceController, Controller> createdControllers;

		/// <summary>
		/// Running machine number, reset to 1 in CreateModel. Each machine registered by AddRobot,
		/// AddMachines or GetOrBuildUpMachine takes the next value, whichever controller it lands
		/// on. Example: robot 1, two external axes 2 and 3, and a machine first met on a
		/// cooperating controller 4.
		/// </summary>
		private int machineDefIndex;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// All four collaborators are required; a null argument throws ArgumentNullException before
		/// any field is set.
		/// </summary>
		public IntermediateModelFactory([NotNull] IToolBaseManagement toolBaseManagement,
			[NotNull] IMeasurementDataAccessor measurementDataAccessor, [NotNull] ICooperationManager cooperationManager, [NotNull] IObjectTransformer objectTransformer)
		{
			if (toolBaseManagement == null)
			{
				throw new ArgumentNullException(nameof(toolBaseManagement));
			}

			if (measurementDataAccessor == null)
			{
				throw new ArgumentNullException(nameof(measurementDataAccessor));
			}

			if (cooperationManager == null)
			{
				throw new ArgumentNullException(nameof(cooperationManager));
			}
			if (objectTransformer == null)
			{
				throw new ArgumentNullException(nameof(objectTransformer));
			}
			this.objectTransformer = objectTransformer;
			this.toolBaseManagement = toolBaseManagement;
			this.measurementDataAccessor = measurementDataAccessor;
			this.cooperationManager = cooperationManager;
		}

		#endregion

		#region Properties

		/// <summary>
		/// We need to cover controllers from tools or machines that are not controller of the current robot
		/// </summary>
		private Dictionary<IDeviceController, Controller> CreatedControllers =>
			this.createdControllers
			?? (this.createdControllers = new Dictionary<IDeviceController, Controller>());

		#endregion

		#region Public Methods and Operators

		public Controller CreateModel([NotNull] IDeviceController deviceController,
			[NotNull] IKinematicMachine robot)
		{
			if (deviceController == null)
			{
				throw new ArgumentNullException(nameof(deviceController));
			}

			if (robot == null)
			{
				throw new ArgumentNullException(nameof(robot));
			}

			Controller intermediateController = this.objectTransformer.Transform(deviceController);
			// The model's own controller uses cooperation index 1, matching the KoopKrcIndex given
			// to its robot and external machines.
			intermediateController.CoopKrcIndex = 1;

			this.machineDefIndex = 1;
			// Dropping the cache means foreign controllers, and the machines built up on them, are
			// created anew on each call instead of being shared with an earlier model.
			this.createdControllers = null;
			// The robot must come first: it takes machine index 1, and AddTools and AddToolZombies
			// read controller.Robot as the parent for tools without a TCP and for undefined tools.
			this.AddRobot(intermediateController, this.objectTransformer.Transform(robot));
			this.AddMachines(intermediateController,
				deviceController.ActiveDevices.OfType<IKinematicMachine>());
			this.AddTools(intermediateController, this.toolBaseManagement.GetAllTcpReferences(intermediateController.DeviceController));
			this.AddBases(intermediateController, this.toolBaseManagement.GetAllFrameReferences(intermediateController.DeviceController));
			this.AddToolZombies(intermediateController, this.toolBaseManagement.GetAllUndefinedTools(intermediateController.DeviceController));
			this.AddBaseZombies(intermediateController, this.toolBaseManagement.GetAllUndefinedBases(intermediateController.DeviceController));
			// Must run last, because it scans the ParentMachine of every tool and base added
			// above.
			this.AddMissingMachines(intermediateController);

			return intermediateController;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each frame reference becomes a Base on the local controller, but only references with a
		/// GeometricFrame get a parent machine resolved here. That machine is registered on the
		/// controller that owns the referenced device, so a foreign machine first lands in the
		/// cached controller's list.
		/// </summary>
		internal void AddBases(Controller localController, IList<IFrameReference> frameReferences)
		{
			foreach (IFrameReference frameReference in frameReferences)
			{
				if (frameReference.GeometricFrame != null)
				{
					IDeviceController deviceController = frameReference.ReferencedController;
					Controller bridesController = this.GetOrCreateController(deviceController, localController);
					// No referenced controller, or one with the same Identifier, falls back to the
					// local controller, so machines of the local device are matched against those
					// that AddRobot and AddMachines already registered.
					if (bridesController == null || localController.Equals(bridesController))
					{
						bridesController = localController;
					}

					Machine machine = this.TransformToMachine(frameReference);
					if (machine != null)
					{
						Base baseModel = this.objectTransformer.Transform(frameReference);
						Machine bridesMachine = this.GetOrBuildUpMachine(bridesController, machine);
						baseModel.ParentMachine = bridesMachine;
						localController.Bases.Add(baseModel);
					}
					else
					{
						Base baseModel = this.objectTransformer.Transform(frameReference);
						localController.Bases.Add(baseModel);
					}
				}
				else
				{
					Base baseModel = this.objectTransformer.Transform(frameReference);
					localController.Bases.Add(baseModel);
				}
			}
		}

		internal void AddRobot(Controller controller, Machine robot)
		{
			robot.Index = this.machineDefIndex++;
			robot.KoopKrcIndex = 1;
			controller.Robot = robot;
			robot.Controller = controller;
			controller.Machines.Add(robot);
		}

		/// <summary>
		/// Works like AddBases for TCP references. With a Tcp, the parent machine is resolved on
		/// its owning controller, and if no machine is found, ParentMachine stays as the
		/// transformer left it. Without a Tcp, the tool is hung on the local robot.
		/// </summary>
		internal void AddTools(Controller localController, IList<ITcpReference> tcpReferences)
		{
			foreach (ITcpReference tcpReference in tcpReferences)
			{
				if (tcpReference.Tcp != null)
				{
					IDeviceController deviceController = tcpReference.ReferencedController;
					Controller toolsController = this.GetOrCreateController(deviceController, localController);
					if (toolsController == null || localController.Equals(toolsController))
					{
						toolsController = localController;
					}

					Tool toolModel = this.objectTransformer.Transform(tcpReference);
					Machine machine = this.TransformToMachine(tcpReference);
					if (machine != null)
					{
						Machine toolMachine = this.GetOrBuildUpMachine(toolsController, machine);
						toolModel.ParentMachine = toolMachine;
					}

					localController.Tools.Add(toolModel);
				}
				else
				{
					Tool toolModel = this.objectTransformer.Transform(tcpReference);
					toolModel.ParentMachine = localController.Robot;
					localController.Tools.Add(toolModel);
				}
			}
		}

		/// <summary>
		/// Every undefined tool gets the local robot as its parent, so Robot must already be set.
		/// </summary>
		internal void AddToolZombies(Controller localController, IList<ITcpReference> undefinedObjects)
		{
			foreach (var undefinedObject in undefinedObjects)
			{
				Tool toolZombie = this.objectTransformer.Transform(undefinedObject);
				toolZombie.ParentMachine = localController.Robot;
				localController.ToolZombies.Add(toolZombie);
			}
		}

		/// <summary>
		/// Unlike tool zombies, base zombies get no parent machine here.
		/// </summary>
		private void AddBaseZombies(Controller localController, IList<IFrameReference> undefinedObjects)
		{
			foreach (IFrameReference frameReference in undefinedObjects)
			{
				Base baseZombie = this.objectTransformer.Transform(frameReference);
				localController.BaseZombies.Add(baseZombie);
			}
		}

		/// <summary>
		/// Robots are skipped, and multi-trafo machines are split per end node. Machines of type
		/// NONE are dropped, and the rest are ordered by MechType so their indices follow that
		/// order. A missing measurement leaves Root as the transformer set it.
		/// </summary>
		private void AddMachines(Controller localController,
			IEnumerable<IKinematicMachine> kinematicMachines)
		{
			foreach (Machine machine in kinematicMachines.Where(m => !m.IsRobot).SelectMany(TransformToMachines)
				.Where(m => m.MechType != MechType.NONE).OrderBy(m => m.MechType))
			{
				Frame? root = this.measurementDataAccessor.GetMeasurementData(machine.TransformationIdentifier);

				if (root.HasValue)
				{
					machine.Root = root.Value;
				}

				machine.Index = this.machineDefIndex++;
				machine.KoopKrcIndex = 1; // We currently don't support multicooperations
				machine.Controller = localController;
				localController.Machines.Add(machine);
			}
		}

		/// <summary>
		/// Contains compares with Machine.Equals, not by reference. The Where queries are lazy and
		/// read existingMachines for each element, so when two tools share an unlisted parent, the
		/// first adds it and the second is skipped. Machines added here keep the Index, Controller
		/// and KoopKrcIndex of the controller they were built on.
		/// </summary>
		private void AddMissingMachines(Controller controller)
		{
			List<Machine> existingMachines = new List<Machine>(controller.Machines);
			IEnumerable<Tool> missingParentTools = controller.Tools.Where(t => t.ParentMachine != null && !existingMachines.Contains(t.ParentMachine));
			foreach (Tool tool in missingParentTools)
			{
				controller.Machines.Add(tool.ParentMachine);
				existingMachines.Add(tool.ParentMachine);
			}

			IEnumerable<Base> missingParentBases = controller.Bases.Where(b => b.ParentMachine != null && !existingMachines.Contains(b.ParentMachine));
			foreach (Base @base in missingParentBases)
			{
				controller.Machines.Add(@base.ParentMachine);
				existingMachines.Add(@base.ParentMachine);
			}

			this.AddMotionMasterMachinesFromOtherController(controller, existingMachines);
		}

		/// <summary>
		/// Adds the robot's motion masters that run on another device controller. Each is built up
		/// on that controller, per end node when it is multi-trafo, and appended locally when no
		/// equal machine is listed yet. Without a robot or its KinematicMachine, nothing happens.
		/// </summary>
		private void AddMotionMasterMachinesFromOtherController(Controller controller,
			ICollection<Machine> existingMachines)
		{
			if (controller.Robot == null || controller.Robot.KinematicMachine == null)
			{
				return;
			}

			foreach (IKinematicMachine machine in controller.Robot.KinematicMachine.MotionMasters)
			{
				if (Equals(machine.Controller, controller.DeviceController))
				{
					continue;
				}

				Controller machineController = this.GetOrCreateController(machine.Controller, controller);
				foreach (Machine possiblyTransformationMachine in this.TransformToMachines(machine))
				{
					Machine buildUpMotionMasterMachine = this.GetOrBuildUpMachine(machineController, possiblyTransformationMachine);
					if (!existingMachines.Contains(buildUpMotionMasterMachine))
					{
						controller.Machines.Add(buildUpMotionMasterMachine);
						existingMachines.Add(buildUpMotionMasterMachine);
					}
				}
			}
		}

		/// <summary>
		/// If the controller already lists a machine that Equals the candidate, that machine is
		/// returned, so every tool and base on one machine shares one object. Equal here means the
		/// same EndNode reference, then the same Identifier, or the same Name when both lack one.
		/// Otherwise the candidate gets the next index, its measured Root if there is one and the
		/// controller's CoopKrcIndex, and is appended.
		/// </summary>
		private Machine GetOrBuildUpMachine(Controller controllerOfTheMachine, Machine candidate)
		{
			Machine existingMachine = controllerOfTheMachine.Machines.FirstOrDefault(m => m.Equals(candidate));
			if (existingMachine != null)
			{
				return existingMachine;
			}
			candidate.Index = this.machineDefIndex++;

			Frame? root = this.measurementDataAccessor.GetMeasurementData(candidate.TransformationIdentifier);
			if (root.HasValue)
			{
				candidate.Root = root.Value;
			}

			candidate.Controller = controllerOfTheMachine;
			candidate.KoopKrcIndex = controllerOfTheMachine.CoopKrcIndex;
			controllerOfTheMachine.Machines.Add(candidate);
			return candidate;
		}

		/// <summary>
		/// A null device controller gives null, which callers treat as the local controller.
		/// Otherwise one Controller is built and cached per device controller for the current
		/// CreateModel call, with its CoopKrcIndex taken from the cooperation manager for the local
		/// and the other device.
		/// </summary>
		private Controller GetOrCreateController(IDeviceController controllerOfTheTool, Controller localController)
		{
			if (controllerOfTheTool == null)
			{
				return null;
			}

			Controller additionalController;
			if (this.CreatedControllers.ContainsKey(controllerOfTheTool))
			{
				additionalController = this.CreatedControllers[controllerOfTheTool];
			}
			else
			{
				additionalController = this.objectTransformer.Transform(controllerOfTheTool);
				additionalController.CoopKrcIndex = this.cooperationManager.GetCooperationIndex(localController.DeviceController, controllerOfTheTool);
				this.CreatedControllers[controllerOfTheTool] = additionalController;
			}

			return additionalController;
		}

		/// <summary>
		/// A multi-trafo machine yields one Machine per end node, and any other machine a single
		/// one. The multi-trafo result is a lazy Select, so each enumeration transforms the nodes
		/// again and yields new objects.
		/// </summary>
		private IEnumerable<Machine> TransformToMachines(IKinematicMachine kinematicMachine)
		{
			if (!kinematicMachine.IsMultiTrafoKinematic())
			{
				return new[] { this.objectTransformer.Transform(kinematicMachine) };
			}

			return kinematicMachine.GetEndNodes().Select(this.objectTransformer.Transform);
		}

		/// <summary>
		/// The kinematic machine is either the referenced object itself or the machine holding it;
		/// null means the tool has no parent machine.
		/// </summary>
		private Machine TransformToMachine(ITcpReference tcpReference)
		{
			IKinematicMachine kinematicMachine = tcpReference.ReferencedObject as IKinematicMachine;
			if (kinematicMachine == null && tcpReference.ReferencedObject != null)
			{
				kinematicMachine = tcpReference.ReferencedObject.GetHoldingMachine();
			}

			if (kinematicMachine == null)
			{
				return null;
			}

			if (!kinematicMachine.IsMultiTrafoKinematic())
			{
				return this.objectTransformer.Transform(kinematicMachine);
			}

			// Reached only with a non-null Tcp. It uses the TCP's own node, else the first
			// kinematic node on the path to world. If there is none, the whole machine is used.
			IKinematicNode node = tcpReference.Tcp.PhysicalObject as IKinematicNode;
			if (node == null)
			{
				node = tcpReference.Tcp.PhysicalObject.GetPhysicalObjectsBetweenWorldAndMe().OfType<IKinematicNode>().FirstOrDefault();
			}

			if (node == null)
			{
				return this.objectTransformer.Transform(kinematicMachine);
			}
			return this.objectTransformer.Transform(node);
		}

		/// <summary>
		/// Frame counterpart of the TCP overload. AddBases calls it only with a non-null
		/// GeometricFrame, which the node lookup below relies on.
		/// </summary>
		private Machine TransformToMachine(IFrameReference frameReference)
		{
			IKinematicMachine kinematicMachine = frameReference.ReferencedObject as IKinematicMachine;
			if (kinematicMachine == null && frameReference.ReferencedObject != null)
			{
				kinematicMachine = frameReference.ReferencedObject.GetHoldingMachine();
			}

			if (kinematicMachine == null)
			{
				return null;
			}

			if (!kinematicMachine.IsMultiTrafoKinematic())
			{
				return this.objectTransformer.Transform(kinematicMachine);
			}

			IKinematicNode node = frameReference.GeometricFrame.PhysicalObject as IKinematicNode;
			if (node == null)
			{
				node = frameReference.GeometricFrame.PhysicalObject.GetPhysicalObjectsBetweenWorldAndMe().OfType<IKinematicNode>().FirstOrDefault();
			}

			if (node == null)
			{
				return this.objectTransformer.Transform(kinematicMachine);
			}
			return this.objectTransformer.Transform(node);
		}

		#endregion
	}
}
