/*
 * Applies merge decisions for tools and bases to the robot's current project through the tool/base
 * management service. Save looks at a merge node's elements and sends it down the tool path, the
 * base path, or both. By merge action, that path then creates, updates or deletes a reference, and
 * existing references are found by index. Creating or reparenting a reference can also find or
 * create, in the cell, a physical object, a geometric frame or TCP on it, and an external offset
 * driver on the rob-root kinematic machine, so the cell may gain objects as a side effect. The
 * command provider and trace logger are resolved on first use and cached in fields.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Merge;
using BelneVel.ToolBaseManagement.Merge.Compare;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;
using BelneVel.ToolBaseManagement.Merge.ViewModel;

#endregion

namespace BelneVel.ToolBaseManagement.Merge
{
	/// <summary>
	///     Provides implementations for persisting (save) merge results to the current project.
	/// </summary>
	[SuppressMessage("ReSharper", "StaticMemberInitializerReferencesStaticMember")]
	internal class ProjectMergeDataPersistence : IMergeDataPersistence
	{
		/// <summary>
		/// Filled on first read of CommandProvider from Robot's services and reused afterwards.
		/// </summary>
		private ICommandProvider commandProvider;

		private ITraceLogger traceLogger;

		/// <summary>
		/// Both arguments are stored without checks; every save path reads Robot and its
		/// Controller, so a null robot fails at the first save.
		/// </summary>
		public ProjectMergeDataPersistence(IToolBaseManagement toolBaseManagement, IKinematicMachine robot)
		{
			Robot = robot;
			ToolBaseManagement = toolBaseManagement;
		}

		/// <summary>
		/// Runs one merge node against the project; any exception from validation or lookup
		/// propagates to the caller unchanged.
		/// </summary>
		public void Save(ToolBaseMergeNode mergeNode)
		{
			IFrameTcpBaseReference createdElement = null;

			// Both kind checks can pass for one node; the base save then runs second and its
			// result replaces the tool result.
			if (mergeNode.Source is ToolMergeElement || mergeNode.Target is ToolMergeElement)
			{
				createdElement = SaveTooldata(mergeNode);
			}

			if (mergeNode.Source is BaseMergeElement || mergeNode.Target is BaseMergeElement)
			{
				createdElement = SaveBaseData(mergeNode);
			}

			ToolBaseMergeElement source = mergeNode.Source;
			// A source of type "NONE" marks the reference it produced with the "IsUndefinedObject"
			// property; deletes return null and are never marked.
			if (createdElement != null && source != null && source.Type == "NONE")
			{
				createdElement.PropertiesRoot.SetValue("IsUndefinedObject", true);
			}
		}

		/// <summary>
		/// Lazy cache: the service lookup happens only on first access, so Robot must be able to
		/// supply the provider by then.
		/// </summary>
		public ICommandProvider CommandProvider => commandProvider ?? (commandProvider = Robot.GetService<ICommandProvider>());

		public IKinematicMachine Robot { get; }

		public IToolBaseManagement ToolBaseManagement { get; }

		public ITraceLogger TraceLogger => traceLogger ?? (traceLogger = LoggerFactory.GetLogger("BelneVel.ToolBaseManagement"));

		/// <summary>
		/// Walks the controller's kinematic machines in order and asks each, through its Mada
		/// services, whether it is the rob-root kinematic; the first that says yes is returned, and
		/// null means none was found. A candidate lacking the factory, the services or the
		/// kinematic services ends the search with null rather than moving to the next candidate.
		/// </summary>
		internal static IKinematicMachine GetRobRootKinematic(IKinematicMachine kinematicMachine)
		{
			IDeviceController controller = kinematicMachine.Controller;
			foreach (IKinematicMachine candidate in controller.GetKinematicMachines())
			{
				IMadaServicesFactory factory = candidate.GetService<IMadaServicesFactory>();
				if (factory == null)
				{
					return null;
				}

				IMadaServices madaServices = factory.GetMadaServices(controller);
				if (madaServices == null)
				{
					return null;
				}

				IKinematicMachineServices kinematicService = madaServices.GetKinematicMachineServices(candidate);
				if (kinematicService == null)
				{
					return null;
				}

				if (kinematicService.IsRobRootKinematic())
				{
					return candidate;
				}
			}

			return null;
		}

		/// <summary>
		/// Flange means the object must be held by a machine that is a robot; every other mounting
		/// position means it must be held by no machine at all, so a floor object held by a
		/// positioner does not match.
		/// </summary>
		internal bool HasMountingPosition(IPhysicalObject existingObject, MountingPositions mountingPosition)
		{
			IKinematicMachine heldBy = existingObject.GetHoldingMachine();

			if (mountingPosition == MountingPositions.Flange)
			{
				return heldBy != null && heldBy.IsRobot;
			}

			return heldBy == null;
		}

		/// <summary>
		/// Exact Equals on DisplayName with the first hit winning; with no hit the result is the
		/// default of T, null for reference types.
		/// </summary>
		private static T FindByName<T>(IEnumerable<T> candidates, string hint)
			where T : INamedDomainObject
		{
			return candidates.FirstOrDefault(x => Equals(x.DisplayName, hint));
		}

		/// <summary>
		/// Only frame references get a driver connection; a TCP result or a null reference makes
		/// the cast yield null and nothing is connected.
		/// </summary>
		private void AddExternalOffsetDriverReference(BaseMergeElement mergeElement, IFrameTcpBaseReference createdReference)
		{
			IFrameReference createdFrameReference = createdReference as IFrameReference;
			if (createdFrameReference != null)
			{
				GetOrAddExternalOffsetDriverConnection(mergeElement.ExternalOffsetDriverDriverConnection, createdFrameReference);
			}
		}

		/// <summary>
		/// With a parent, the base is attached to a geometric frame found or created on a cell
		/// object and named through SetDefaultName; the result is null when that frame can't be
		/// resolved, for example when the parent has no object description. Without a parent a free
		/// base is built from index, name and frame.
		/// </summary>
		private IFrameReference AddFrameReference(int index, string name, Frame frame, IParentDescription parentDescription)
		{
			if (parentDescription != null)
			{
				IGeometricFrame geometricParent = GetOrAddGeometricFrame(parentDescription);
				if (geometricParent != null)
				{
					IFrameReference frameReference = ToolBaseManagement.CreateBase(Robot, geometricParent, index);
					frameReference.SetDefaultName(name);
					return frameReference;
				}
			}
			else
			{
				return CreateFrameReference(index, name, frame);
			}

			return null;
		}

		/// <summary>
		/// With a parent the tool is created on the parent's geometric TCP by index only; without
		/// one it is built from index, name, frame, load data and the load data check. Null comes
		/// back when the parent TCP can't be resolved.
		/// </summary>
		private ITcpReference AddTcpReference(ToolMergeElement originalTcpReference)
		{
			if (originalTcpReference.Parent != null)
			{
				IGeometricTcp geometricParent = GetOrAddGeometricTcp(originalTcpReference.Parent);
				if (geometricParent != null)
				{
					return ToolBaseManagement.CreateTool(Robot, geometricParent, originalTcpReference.Index);
				}
			}
			else
			{
				return ToolBaseManagement.CreateTool(Robot, originalTcpReference.Index, originalTcpReference.Name, originalTcpReference.Frame, originalTcpReference.LoadData,
													 originalTcpReference.LoadDataCheck);
			}

			return null;
		}

		/// <summary>
		/// With a parent this creates a tool reference on the parent's TCP and gives it the
		/// element's name; without one it calls CreateBase with the element's index, name and
		/// frame.
		/// </summary>
		private IFrameTcpBaseReference AddTcpReference(BaseMergeElement originalTcpReference)
		{
			if (originalTcpReference.Parent != null)
			{
				IGeometricTcp geometricParent = GetOrAddGeometricTcp(originalTcpReference.Parent);
				if (geometricParent != null)
				{
					ITcpReference tcpReference = ToolBaseManagement.CreateTool(Robot, geometricParent, originalTcpReference.Index);
					tcpReference.SetDefaultName(originalTcpReference.Name);
					return tcpReference;
				}
			}
			else
			{
				return ToolBaseManagement.CreateBase(Robot, originalTcpReference.Index, originalTcpReference.Name, originalTcpReference.Frame);
			}

			return null;
		}

		/// <summary>
		/// Object candidates come from the cell of the robot's controller, so objects in the cell
		/// belong to every search below.
		/// </summary>
		private IEnumerable<IPhysicalObject> AllObjectsInCell()
		{
			return Robot.Controller.GetCell().PhysicalObjects;
		}

		/// <summary>
		/// Dispatches on the element's Type text; "NONE" and "BASE" share the frame path including
		/// the external offset driver hookup, and any unlisted type returns null without touching
		/// the project.
		/// </summary>
		private IFrameTcpBaseReference CreateBase(BaseMergeElement sourceElement)
		{
			IFrameTcpBaseReference createdTcpReference = null;

			switch (sourceElement.Type)
			{
				case "NONE":
				case "BASE":
					createdTcpReference = AddFrameReference(sourceElement.Index, sourceElement.Name, sourceElement.Frame, sourceElement.Parent);
					AddExternalOffsetDriverReference(sourceElement, createdTcpReference);
					break;
				case "TCP":
					createdTcpReference = AddTcpReference(sourceElement);
					break;
			}

			return createdTcpReference;
		}

		private IFrameReference CreateFrameReference(int index, string name, Frame frame)
		{
			// Workaround: in case of "NONE" a Language or controller may not have a displayname,
			// the reference is created with a placeholder name and the displayName is set afterwards
			// because domain objects can not be created with an empty display name
			if (string.IsNullOrWhiteSpace(name))
			{
				IFrameReference reference = ToolBaseManagement.CreateBase(Robot, index, "dummy", frame);
				reference.DisplayName = name;
				return reference;
			}

			return ToolBaseManagement.CreateBase(Robot, index, name, frame);
		}

		/// <summary>
		/// Adds the object to the cell by display name, then copies origin and default load data;
		/// only a Flange mounting attaches it to this robot's flange, matching the test in
		/// HasMountingPosition.
		/// </summary>
		private IPhysicalObject CreatePhysicalObject(IObjectDescription objectDescription)
		{
			IPhysicalObject objectToAdd = CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>().Execute(objectDescription.DisplayName);
			objectToAdd.Origin = objectDescription.Origin;
			objectToAdd.DefaultLoadData = objectDescription.DefaultLoadData;
			if (objectDescription.MountingPosition == MountingPositions.Flange)
			{
				objectToAdd.AttachToFlange(Robot);
			}

			return objectToAdd;
		}

		/// <summary>
		/// Dispatches on Type like CreateBase; an unlisted type yields null.
		/// </summary>
		private IFrameTcpBaseReference CreateTool(ToolMergeElement sourceElement)
		{
			IFrameTcpBaseReference createdTcpReference = null;

			switch (sourceElement.Type)
			{
				case "BASE":
				case "NONE":
					createdTcpReference = AddTcpReference(sourceElement);
					break;
				case "TCP":
					createdTcpReference = AddFrameReference(sourceElement.Index, sourceElement.Name, sourceElement.Frame, sourceElement.Parent);
					createdTcpReference.LoadData = sourceElement.LoadData;
					createdTcpReference.Ldc = sourceElement.LoadDataCheck;
					break;
			}

			return createdTcpReference;
		}

		/// <summary>
		/// Finds the base by index among all bases of the robot's controller, first match wins, and
		/// throws when none exists instead of skipping.
		/// </summary>
		private void DeleteBase([NotNull] BaseMergeElement targetElement)
		{
			if ((ToolBaseMergeElement) targetElement == null)
			{
				throw new ArgumentNullException(nameof(targetElement));
			}

			IFrameTcpBaseReference tcpReference = ToolBaseManagement.GetBases(Robot.Controller).FirstOrDefault(t => t.Index == targetElement.Index);

			if (tcpReference == null)
			{
				throw new InvalidOperationException($"Could not find base with index {targetElement.Index} in current project.");
			}

			ToolBaseManagement.Delete(tcpReference);
		}

		private void DeleteTool([NotNull] ToolMergeElement targetElement)
		{
			if (targetElement == null)
			{
				throw new ArgumentNullException(nameof(targetElement));
			}

			IFrameTcpBaseReference tcpReference = ToolBaseManagement.GetTools(Robot.Controller).FirstOrDefault(t => t.Index == targetElement.Index);

			if (tcpReference == null)
			{
				throw new InvalidOperationException($"Could not find tool with index {targetElement.Index} in current project.");
			}

			ToolBaseManagement.Delete(tcpReference);
		}

		/// <summary>
		/// Candidates must match display name and mounting position. The first one owning a
		/// geometric frame named frameName wins; failing that, the first candidate is reused.
		/// Example: objects A1 and A2 both named "Table" on the floor, with only A2 holding frame
		/// "F"; asking for "F" gives A2, and asking for "G" gives A1. Null only when no candidate
		/// exists.
		/// </summary>
		private IPhysicalObject FindExistingObjectByGeometricFrame(IObjectDescription objectDescription, string frameName)
		{
			IPhysicalObject sparObject = null;
			foreach (IPhysicalObject candidate in AllObjectsInCell().Where(x => Equals(x.DisplayName, objectDescription.DisplayName) && HasMountingPosition(x, objectDescription.MountingPosition)))
			{
				if (sparObject == null)
				{
					sparObject = candidate;
				}

				if (FindByName(candidate.GeometricFrames, frameName) != null)
				{
					return candidate;
				}
			}

			return sparObject;
		}

		/// <summary>
		/// Same preference rule as the frame search, but it checks the object's TCP names.
		/// </summary>
		private IPhysicalObject FindExistingObjectByTcp(IObjectDescription objectDescription, string tcpName)
		{
			IPhysicalObject sparObject = null;
			foreach (IPhysicalObject candidate in AllObjectsInCell().Where(x => Equals(x.DisplayName, objectDescription.DisplayName) && HasMountingPosition(x, objectDescription.MountingPosition)))
			{
				if (sparObject == null)
				{
					sparObject = candidate;
				}

				if (FindByName(candidate.ToolsTcp, tcpName) != null)
				{
					return candidate;
				}
			}

			return sparObject;
		}

		/// <summary>
		/// Returns null when no rob-root kinematic exists; otherwise it reuses a driver with the
		/// same display name on its default end node, or adds one carrying every setting from the
		/// description.
		/// </summary>
		private IExternalOffsetDriver GetOrAddExternalOffsetDriver(ExternalOffsetDriverDescription candidate)
		{
			IKinematicMachine robRootKinematic = GetRobRootKinematic(Robot);
			if (robRootKinematic == null)
			{
				return null;
			}

			IExternalOffsetDriver firstDriver = robRootKinematic.DefaultEndNode().ExternalOffsetDrivers.FirstOrDefault(d => Equals(d.DisplayName, candidate.DisplayName));

			if (firstDriver == null)
			{
				firstDriver = CommandProvider.GetCommand<IAddExternalOffsetDriver>()
											 .Execute(robRootKinematic, candidate.DisplayName, candidate.Sidestep, candidate.SidestepDistance, candidate.PointOfInterest,
													  candidate.SoftwareEndBarrier, candidate.Debug, candidate.IsStatic);
			}

			return firstDriver;
		}

		/// <summary>
		/// A null description yields null. An existing connection counts as a match when its sink's
		/// display name equals the driver description's name; otherwise a new connection is made
		/// with the description's offset to the driver found or added.
		/// </summary>
		private IExternalOffsetDriverConnection GetOrAddExternalOffsetDriverConnection(ExternalOffsetDriverConnectionDescription driverConnectionDescription, IFrameTcpBaseReference frameReference)
		{
			if (driverConnectionDescription != null)
			{
				IExternalOffsetDriver driver = GetOrAddExternalOffsetDriver(driverConnectionDescription.ExternalOffsetDriverDescription);
				IExternalOffsetDriverConnection existingDriverConnection = frameReference.GetConnections<IExternalOffsetDriverConnection>().FirstOrDefault(c => c.Sink != null && Equals(c.Sink.DisplayName, driverConnectionDescription.ExternalOffsetDriverDescription.DisplayName));

				if (existingDriverConnection == null)
				{
					existingDriverConnection = CommandProvider.GetCommand<IConnectBaseToExternalOffsetDriverCommand>().Execute(frameReference, driver, driverConnectionDescription.Offset);
				}

				return existingDriverConnection;
			}

			return null;
		}

		/// <summary>
		/// Null when the parent has no object description or no object could be resolved; an
		/// existing frame with the parent's name is reused, otherwise one is added with the
		/// parent's frame values.
		/// </summary>
		private IGeometricFrame GetOrAddGeometricFrame(IParentDescription originalFrame)
		{
			if (originalFrame.ObjectDescription != null)
			{
				IPhysicalObject currentObject = GetOrAddPhysicalObjectByGeometricFrame(originalFrame.ObjectDescription, originalFrame.DisplayName);
				if (currentObject == null)
				{
					return null;
				}

				IGeometricFrame geometricFrame = FindByName(currentObject.GeometricFrames, originalFrame.DisplayName);
				if (geometricFrame != null)
				{
					return geometricFrame;
				}

				return CommandProvider.GetCommand<IAddGeometricFrameCommand>().Execute(currentObject, originalFrame.DisplayName, originalFrame.Frame);
			}

			return null;
		}

		private IGeometricTcp GetOrAddGeometricTcp(IParentDescription originalTcp)
		{
			if (originalTcp.ObjectDescription != null)
			{
				IPhysicalObject currentObject = GetOrAddPhysicalObjectByTcp(originalTcp.ObjectDescription, originalTcp.DisplayName);
				if (currentObject == null)
				{
					return null;
				}

				IGeometricTcp geometricTcp = FindByName(currentObject.ToolsTcp, originalTcp.DisplayName);
				if (geometricTcp != null)
				{
					return geometricTcp;
				}

				// A TcpDescription supplies its own default load data; any other parent
				// description gets LoadData.Default.
				var tcpDescription = originalTcp as TcpDescription;
				IAddTcpCommand addTcpCommand = CommandProvider.GetCommand<IAddTcpCommand>();
				if (tcpDescription != null)
				{
					return addTcpCommand.Execute(currentObject, originalTcp.DisplayName, originalTcp.Frame, tcpDescription.DefaultLoadData);
				}

				return addTcpCommand.Execute(currentObject, originalTcp.DisplayName, originalTcp.Frame, LoadData.Default);
			}

			return null;
		}

		/// <summary>
		/// Rejects a null description; otherwise it prefers an existing matching object and only
		/// creates one when the search returns null.
		/// </summary>
		private IPhysicalObject GetOrAddPhysicalObjectByGeometricFrame([NotNull] IObjectDescription objectDescription, string frameName)
		{
			if (objectDescription == null)
			{
				throw new ArgumentNullException(nameof(objectDescription));
			}

			IPhysicalObject objectExisting = FindExistingObjectByGeometricFrame(objectDescription, frameName);
			if (objectExisting != null)
			{
				return objectExisting;
			}

			return CreatePhysicalObject(objectDescription);
		}

		private IPhysicalObject GetOrAddPhysicalObjectByTcp([NotNull] IObjectDescription objectDescription, string tcpName)
		{
			if (objectDescription == null)
			{
				throw new ArgumentNullException(nameof(objectDescription));
			}

			IPhysicalObject objectExisting = FindExistingObjectByTcp(objectDescription, tcpName);
			if (objectExisting != null)
			{
				return objectExisting;
			}

			return CreatePhysicalObject(objectDescription);
		}

		/// <summary>
		/// Both elements are cast to the base kind and may come out null. Each action checks only
		/// the elements it needs and throws ArgumentException when one is missing. Delete, and any
		/// action other than Add, Change or Delete, returns null.
		/// </summary>
		private IFrameTcpBaseReference SaveBaseData(ToolBaseMergeNode mergeNode)
		{
			var sourceElement = mergeNode.Source as BaseMergeElement;
			var targetElement = mergeNode.Target as BaseMergeElement;

			switch (mergeNode.MergeAction)
			{
				case MergeAction.Add:
					{
						if ((ToolBaseMergeElement) sourceElement == null)
						{
							throw new ArgumentException("Source element can not be null for merge action 'Add'");
						}

						return CreateBase(sourceElement);
					}
				case MergeAction.Change:
					{
						if ((ToolBaseMergeElement) sourceElement == null)
						{
							throw new ArgumentException("Source element can not be null for merge action 'Change'");
						}

						if ((ToolBaseMergeElement) targetElement == null)
						{
							throw new ArgumentException("Target element can not be null for merge action 'Change'");
						}

						return UpdateBase(targetElement, sourceElement);
					}
				case MergeAction.Delete:
					{
						if ((ToolBaseMergeElement) targetElement == null)
						{
							throw new ArgumentException("Target element can not be null for merge action 'Delete'");
						}

						DeleteBase(targetElement);

						break;
					}
			}

			return null;
		}

		/// <summary>
		/// Tool counterpart of SaveBaseData with the same validation rules and null result for
		/// deletes and unlisted actions.
		/// </summary>
		private IFrameTcpBaseReference SaveTooldata(ToolBaseMergeNode mergeNode)
		{
			var sourceElement = mergeNode.Source as ToolMergeElement;
			var targetElement = mergeNode.Target as ToolMergeElement;

			switch (mergeNode.MergeAction)
			{
				case MergeAction.Add:
					{
						if (sourceElement == null)
						{
							throw new ArgumentException("Source element can not be null for merge action 'Add'");
						}

						return CreateTool(sourceElement);
					}
				case MergeAction.Change:
					{
						if (sourceElement == null)
						{
							throw new ArgumentException("Source element can not be null for merge action 'Change'");
						}

						if (targetElement == null)
						{
							throw new ArgumentException("Target element can not be null for merge action 'Change'");
						}

						return UpdateTool(targetElement, sourceElement);
					}
				case MergeAction.Delete:
					{
						if (targetElement == null)
						{
							throw new ArgumentException("Target element can not be null for merge action 'Delete'");
						}

						DeleteTool(targetElement);

						break;
					}
			}

			return null;
		}

		/// <summary>
		/// The reference is located by the target's index. UpdateParent runs before UpdateFrame
		/// because it looks the reference up again by the target index, while UpdateFrame writes
		/// the source index. For example, with target index 3 and source index 5, reversing the
		/// order would leave no base at index 3 to reparent.
		/// </summary>
		private IFrameTcpBaseReference UpdateBase(BaseMergeElement targetElement, BaseMergeElement sourceElement)
		{
			IFrameTcpBaseReference frameTcpBase = ToolBaseManagement.GetBases(Robot.Controller).FirstOrDefault(t => t.Index == targetElement.Index);

			if (frameTcpBase == null)
			{
				throw new InvalidOperationException($"Could not find tool with index {targetElement.Index} in current project.");
			}

			UpdateParent(targetElement, sourceElement, ToolBaseManagement.GetBases);
			UpdateExternalOffsetDriverConnection(frameTcpBase, targetElement.ExternalOffsetDriverDriverConnection, sourceElement.ExternalOffsetDriverDriverConnection);
			var updateParameters = new FrameChangeDescription
									   {
										   Index = sourceElement.Index,
										   DisplayName = sourceElement.Name,
										   Frame = sourceElement.Frame
									   };
			// SilentWithoutUpdate is passed through to the service, so the index, name and frame
			// change goes through the same update call that tools use.
			ToolBaseManagement.UpdateFrame(frameTcpBase, updateParameters, FrameChangeParameters.SilentWithoutUpdate);
			return frameTcpBase;
		}

		/// <summary>
		/// Only frame references carry driver connections, so anything else returns at once. Target
		/// set and source null deletes the connection; target null and source set connects the
		/// source driver; both set and unequal replaces one connection with the other. Connections
		/// are matched by sink display name against the target driver's name, and the list is
		/// captured before any change.
		/// </summary>
		private void UpdateExternalOffsetDriverConnection(IFrameTcpBaseReference reference, ExternalOffsetDriverConnectionDescription targetElement, ExternalOffsetDriverConnectionDescription sourceElement)
		{
			var frameReference = reference as IFrameReference;
			if (frameReference == null)
			{
				return;
			}

			List<IExternalOffsetDriverConnection> connections = frameReference.GetConnections<IExternalOffsetDriverConnection>().ToList();
			if (targetElement != null && sourceElement == null)
			{
				IExternalOffsetDriverConnection deletedConnection = connections.FirstOrDefault(c => c.Sink != null && Equals(c.Sink.DisplayName, targetElement.ExternalOffsetDriverDescription.DisplayName));
				if (deletedConnection == null)
				{
					return;
				}

				CommandProvider.GetCommand<IDeleteExternalOffsetDriverConnection>().Execute(frameReference, deletedConnection.Sink as IExternalOffsetDriver);
			}

			if (targetElement == null && sourceElement != null)
			{
				CommandProvider.GetCommand<IConnectBaseToExternalOffsetDriverCommand>().Execute(frameReference, GetOrAddExternalOffsetDriver(sourceElement.ExternalOffsetDriverDescription), sourceElement.Offset);
			}

			// In the replace case, when the old connection can't be found the method returns
			// before connecting the new driver.
			if (targetElement != null && sourceElement != null && targetElement != sourceElement)
			{
				IExternalOffsetDriverConnection deletedConnection = connections.FirstOrDefault(c => c.Sink != null && Equals(c.Sink.DisplayName, targetElement.ExternalOffsetDriverDescription.DisplayName));
				if (deletedConnection == null)
				{
					return;
				}

				CommandProvider.GetCommand<IDeleteExternalOffsetDriverConnection>().Execute(frameReference, deletedConnection.Sink as IExternalOffsetDriver);
				CommandProvider.GetCommand<IConnectBaseToExternalOffsetDriverCommand>().Execute(frameReference, GetOrAddExternalOffsetDriver(sourceElement.ExternalOffsetDriverDescription), sourceElement.Offset);
			}
		}

		/// <summary>
		/// Does nothing when the parent descriptions are equal. A null source parent detaches the
		/// reference from its frame or TCP. A non-null parent is looked up, or created along with
		/// its object, in the cell. The reference is found by the target index, which the error
		/// message also reports.
		/// </summary>
		private void UpdateParent(ToolBaseMergeElement target, ToolBaseMergeElement source, Func<IDeviceController, IEnumerable<IFrameTcpBaseReference>> frameElementSelector)
		{
			if (Equals(source.Parent, target.Parent))
			{
				return;
			}

			IFrameTcpBaseReference frameTcpBase = frameElementSelector(Robot.Controller).FirstOrDefault(t => t.Index == target.Index);

			if (frameTcpBase == null)
			{
				throw new InvalidOperationException($"Could not find base with index {target.Index} in current project.");
			}

			var frameReference = frameTcpBase as IFrameReference;
			if (frameReference != null)
			{
				frameReference.GeometricFrame = source.Parent == null ? null : GetOrAddGeometricFrame(source.Parent);
			}

			var tcpReference = frameTcpBase as ITcpReference;
			if (tcpReference != null)
			{
				tcpReference.Tcp = source.Parent == null ? null : GetOrAddGeometricTcp(source.Parent);
			}
		}

		/// <summary>
		/// Same order as UpdateBase: look up by target index, reparent, then write the source
		/// values. Tool updates also carry load data, the load data check and the load mode.
		/// </summary>
		private IFrameTcpBaseReference UpdateTool(ToolMergeElement targetElement, ToolMergeElement sourceElement)
		{
			IFrameTcpBaseReference existingTool = ToolBaseManagement.GetTools(Robot.Controller).FirstOrDefault(t => t.Index == targetElement.Index);

			if (existingTool == null)
			{
				throw new InvalidOperationException($"Could not find tool with index {targetElement.Index} in current project.");
			}

			UpdateParent(targetElement, sourceElement, ToolBaseManagement.GetTools);

			var updateParameters = new FrameChangeDescription
									   {
										   Index = sourceElement.Index,
										   DisplayName = sourceElement.Name,
										   Frame = sourceElement.Frame,
										   LoadData = sourceElement.LoadData,
										   Ldc = sourceElement.LoadDataCheck,
										   LoadMode = sourceElement.LoadDataMode
									   };
			ToolBaseManagement.UpdateFrame(existingTool, updateParameters, FrameChangeParameters.SilentWithoutUpdate);
			return existingTool;
		}
	}
}
