/*
 * Copies a controller's tool and base model into the object store and removes what it no longer
 * holds. Transform and UpdateLdcData each pick the controller's robot, rebuild the shared
 * objectFinder and run their updates inside one object-store transaction. Each Update method
 * matches model entries to existing references by Index, then either updates the reference in
 * place or creates a new one, and records the index as used. After the loop, references whose
 * index was not used are removed. UpdateMachines then writes machine measurement data, once per
 * transformation name.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;

namespace BelneVel.ToolBaseManagement.BackToModel
{
  /// <summary>
  /// Stateful between calls: objectFinder is replaced on every Transform or UpdateLdcData call, so
  /// one instance should not run two transfers at once.
  /// </summary>
  public class IntermediateModelAtomizer
  {
    /// <summary>
    /// Backing field for Logger; it stays null until Logger is first read.
    /// </summary>
    private IOutputWindow logger;
    /// <summary>
    /// Null until Transform or UpdateLdcData assigns it; every Create, GetOrCreate and Update
    /// helper dereferences it, so they only work after one of those entry points has run.
    /// </summary>
    private ObjectFinder objectFinder;

    public IntermediateModelAtomizer(IAtomsServices atomsServices, IToolBaseManagement toolBaseManagement, IMadaServicesFactory madaServicesFactory, ICooperationManager cooperationManager, ICommandProvider commandProvider)
    {
      AtomsServices = atomsServices;
      CooperationManager = cooperationManager;
      MadaServicesFactory = madaServicesFactory;
      ToolBaseManagement = toolBaseManagement;
      CommandProvider = commandProvider;
    }

    public IAtomsServices AtomsServices { get; private set; }

    public IOutputWindow Logger
    {
      // The output window is fetched on first access and cached in logger for later calls.
      get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.ToolBaseManagement")); }
    }

    private ICommandProvider CommandProvider { get; set; }

    private ICooperationManager CooperationManager { get; set; }

    private IMadaServicesFactory MadaServicesFactory { get; set; }

    private IToolBaseManagement ToolBaseManagement { get; set; }

    /// <summary>
    /// Runs the five updates in one transaction; EndUpdate is reached only if every step returns,
    /// so an exception leaves the using block without it.
    /// </summary>
    public void Transform(Controller controller, IDeviceController deviceController)
    {
      // Only the first active kinematic machine flagged IsRobot is used; any further robots on the
      // controller are ignored.
      IKinematicMachine robot = deviceController.ActiveDevices.OfType<IKinematicMachine>().ToList().FirstOrDefault(m => m.IsRobot);
      if (robot == null)
        throw new ToolBaseBackToModelException("NoRobotNoBackToModel", "No robot in controller {0}. No back to model", deviceController.DisplayName);
      // Rebuilt per call so the finder and machine type resolver belong to this deviceController,
      // not to one from an earlier call.
      objectFinder = new ObjectFinder(deviceController, AtomsServices.ObjectStore, ToolBaseManagement, CooperationManager,
        MachineTypeResolverFactory.GetMachineTypeResolver(deviceController, MadaServicesFactory));
      using (OsTrans trans = new OsTrans(deviceController.GetService<IObjectStore>(), "TransformToolsAndBases"))
      {
        // Tools and workpieces come first, then external tools and plain bases, then the undefined
        // tool and base entries, and machines last.
        UpdateTools(controller, deviceController, robot);
        UpdateBases(controller, deviceController, robot);
        UpdateToolZombies(controller, deviceController, robot);
        UpdateBaseZombies(controller, deviceController, robot);
        UpdateMachines(controller, deviceController);
        trans.EndUpdate();
      }
    }

    /// <summary>
    /// Touches only LDC values of existing references; nothing is created or removed here.
    /// </summary>
    public void UpdateLdcData(Dictionary<int, LdcReaction> ldcData, IDeviceController deviceController)
    {
      IKinematicMachine robot = deviceController.ActiveDevices.OfType<IKinematicMachine>().ToList().FirstOrDefault(m => m.IsRobot);
      if (robot == null)
        throw new ToolBaseBackToModelException("NoRobotNoBackToModel", "No robot in controller {0}. No back to model", deviceController.DisplayName);
      objectFinder = new ObjectFinder(deviceController, AtomsServices.ObjectStore, ToolBaseManagement, CooperationManager,
        MachineTypeResolverFactory.GetMachineTypeResolver(deviceController, MadaServicesFactory));
      using (OsTrans trans = new OsTrans(deviceController.GetService<IObjectStore>(), "UpdateControllerToolBaseData"))
      {
        UpdateToolsWithLcdData(ldcData, deviceController, robot);
        trans.EndUpdate();
      }
    }

    /// <summary>
    /// The firmware decides the overload: extended load data support adds LoadMode, LoadResult and
    /// LoadName to the new reference, otherwise only frame, load data and LDC are passed.
    /// </summary>
    private ITcpReference AddTcpReference(IDeviceController deviceController, IKinematicMachine robot, IObjectStore objectStore, Tool tool)
    {
      IAddTcpReferenceToMachineCommand command = CommandProvider.GetCommand<IAddTcpReferenceToMachineCommand>(objectStore);
      bool isExtLoadDataSupported = ToolBaseHelper.IsExtendedLoadDataSupported(deviceController.GetFirmwareVersion());
      return !isExtLoadDataSupported ?
          command.Execute(robot, tool.Name, tool.Index, tool.Frame, tool.LoadData, tool.LdcData) :
          command.Execute(robot, tool.Name, tool.Index, tool.Frame, tool.LoadData, tool.LdcData, tool.LoadMode, tool.LoadResult, tool.LoadName);
    }

    /// <summary>
    /// Returns null when no transformation identifier is found for the parent machine, leaving the
    /// fallback to the caller. A multi-transformation machine gets the frame on its EndNode;
    /// otherwise the frame goes on the machine's end object.
    /// </summary>
    private IGeometricFrame CreateMachineFrame(FrameObject toolOrBase)
    {
      MachineTransformationIdentifier transformationIdentifier = objectFinder.FindTransformationIdentifierFor(toolOrBase.ParentMachine);
      if (transformationIdentifier != null)
      {
        IAddGeometricFrameCommand addGeometricFrameCommand = CommandProvider.GetCommand<IAddGeometricFrameCommand>();
        return transformationIdentifier.IsMultiTransformationMachine ?
            addGeometricFrameCommand.Execute(transformationIdentifier.EndNode, toolOrBase.Name, toolOrBase.Frame, true) :
            addGeometricFrameCommand.Execute(ToolBaseManagement.GetEndObject(transformationIdentifier.Machine), toolOrBase.Name,
              toolOrBase.Frame, true);
      }
      return null;
    }

    /// <summary>
    /// Same lookup as CreateMachineFrame, but adds a TCP carrying the tool's load data; null means
    /// no machine was resolved.
    /// </summary>
    private IGeometricTcp CreateMachineTcp(FrameObject tool)
    {
      MachineTransformationIdentifier transformationIdentifier = objectFinder.FindTransformationIdentifierFor(tool.ParentMachine);
      if (transformationIdentifier != null)
      {
        IAddTcpCommand addTcpCommand = CommandProvider.GetCommand<IAddTcpCommand>();
        return transformationIdentifier.IsMultiTransformationMachine ?
            addTcpCommand.Execute(transformationIdentifier.EndNode, tool.Name, tool.Frame, tool.LoadData) :
            addTcpCommand.Execute(ToolBaseManagement.GetEndObject(transformationIdentifier.Machine), tool.Name, tool.Frame, tool.LoadData);
      }
      return null;
    }

    /// <summary>
    /// Builds a new physical object in the cell, named from the base, and attaches it to the robot
    /// flange when a robot is given. The frame is then added to that object.
    /// </summary>
    private IGeometricFrame CreatePhysicalObjectWithFrame(Base theBase, IKinematicMachine robot)
    {
      string bestNameForNewCreatedPhysicalObject = ToolBaseHelper.GetBestNameForNewCreatedPhysicalObject(theBase.Name, robot == null ? null : ToolBaseHelper.GetCell(robot));
      IPhysicalObject workpiece = CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>().Execute(bestNameForNewCreatedPhysicalObject);
      if (robot != null)
        ToolBaseHelper.AttachToFlange(workpiece, robot);
      string bestNameForNewCreatedFrameOrTcp = ToolBaseHelper.GetBestNameForNewCreatedFrameOrTcp(theBase.Name);
      return CommandProvider.GetCommand<IAddGeometricFrameCommand>().Execute(workpiece, bestNameForNewCreatedFrameOrTcp, theBase.Frame, true);
    }

    /// <summary>
    /// Unlike the workpiece case, the new tool object is not attached to the robot flange.
    /// </summary>
    private IGeometricTcp CreatePhysicalObjectWithTcp(Tool tool, IKinematicMachine robot)
    {
      string bestNameForNewCreatedPhysicalObject = ToolBaseHelper.GetBestNameForNewCreatedPhysicalObject(tool.Name, robot == null ? null : ToolBaseHelper.GetCell(robot));
      IPhysicalObject toolObject = CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>().Execute(bestNameForNewCreatedPhysicalObject);
      string bestNameForNewCreatedFrameOrTcp = ToolBaseHelper.GetBestNameForNewCreatedFrameOrTcp(tool.Name);
      return CommandProvider.GetCommand<IAddTcpCommand>().Execute(toolObject, bestNameForNewCreatedFrameOrTcp, tool.Frame, tool.LoadData);
    }

    /// <summary>
    /// Can return null: no existing frame was found and no machine could be resolved.
    /// </summary>
    private IGeometricFrame GetOrCreateFrame(FrameObject theBase)
    {
      return objectFinder.FindExistingFrameFor(theBase) ?? CreateMachineFrame(theBase);
    }

    /// <summary>
    /// Tries three sources in order: an existing TCP, then a TCP on the parent machine, then a new
    /// physical object with a TCP. Only the last step does not depend on the finder or the machine
    /// lookup.
    /// </summary>
    private IGeometricTcp GetOrCreateTcp(Tool tool, IKinematicMachine robot)
    {
      IGeometricTcp geometricTcp = objectFinder.FindExistingTcpFor(tool);
      if (geometricTcp == null)
        geometricTcp = CreateMachineTcp(tool);
      if (geometricTcp == null)
        geometricTcp = CreatePhysicalObjectWithTcp(tool, robot);
      return geometricTcp;
    }

    /// <summary>
    /// Workpieces do not try a machine frame; a missing frame leads straight to a new physical
    /// object.
    /// </summary>
    private IGeometricFrame GetOrCreateWorkPieceFrame(Base theBase, IKinematicMachine robot)
    {
      return objectFinder.FindExistingFrameFor(theBase) ?? CreatePhysicalObjectWithFrame(theBase, robot);
    }

    /// <summary>
    /// Internal tools plus workpiece bases, which UpdateTools handles. UpdateBases takes the other
    /// half: external tools and non-workpiece bases. Union drops elements that compare equal, and
    /// ToList fixes the set before the loop.
    /// </summary>
    private IEnumerable<FrameObject> GetTools(Controller controller)
    {
      return controller.Tools.Where(t => !t.IsExternalTool).OfType<FrameObject>()
          .Union(controller.Bases.Where(b => b.IsWorkPiece).OfType<FrameObject>())
          .ToList();
    }

    /// <summary>
    /// Any reference that is not an ITcpReference is logged as a base.
    /// </summary>
    private void Remove(IFrameTcpBaseReference tcpReference)
    {
      string referenceKind = tcpReference is ITcpReference ? "tool" : "base";
      Logger.Info("Removing {0} {1}", referenceKind, tcpReference.DisplayName);
      tcpReference.Remove();
    }

    /// <summary>
    /// Narrows the list type to the common interface so that one loop serves frame and TCP
    /// references.
    /// </summary>
    private void RemoveRedundant(IEnumerable<IFrameReference> references, HashSet<int> usedIndices)
    {
      RemoveRedundant(references.OfType<IFrameTcpBaseReference>(), usedIndices);
    }

    private void RemoveRedundant(IEnumerable<ITcpReference> references, HashSet<int> usedIndices)
    {
      RemoveRedundant(references.OfType<IFrameTcpBaseReference>(), usedIndices);
    }

    /// <summary>
    /// Removes each reference whose Index was not recorded as used. Example: references at indices
    /// 1, 2 and 5 with used set {1, 2} lose only index 5. An empty used set removes them all.
    /// </summary>
    private void RemoveRedundant(IEnumerable<IFrameTcpBaseReference> references, HashSet<int> usedIndices)
    {
      foreach (IFrameTcpBaseReference frameTcpBaseReference in references)
      {
        if (!usedIndices.Contains(frameTcpBaseReference.Index))
          Remove(frameTcpBaseReference);
      }
    }

    /// <summary>
    /// Copies each differing field from the model onto the reference and logs once if anything
    /// changed. Load data, LDC and the load mode, result and name are synced only for workpiece
    /// bases. Other bases sync only name, frame and geometric frame.
    /// </summary>
    private void UpdateBase(FrameObject theBase, IFrameReference frameReference, IGeometricFrame objectModelFrame)
    {
      bool changed = false;
      if (frameReference.DisplayName != theBase.Name)
      {
        frameReference.DisplayName = theBase.Name;
        changed = true;
      }
      if (frameReference.Frame != theBase.Frame)
      {
        frameReference.Frame = theBase.Frame;
        changed = true;
      }
      Base @base = theBase as Base;
      if (@base != null && @base.IsWorkPiece)
      {
        if (@base.LoadData != frameReference.LoadData)
        {
          frameReference.LoadData = @base.LoadData;
          changed = true;
        }
        if (@base.LdcData != frameReference.Ldc)
        {
          frameReference.Ldc = @base.LdcData;
          changed = true;
        }
        if (frameReference.LoadMode != @base.LoadMode)
        {
          frameReference.LoadMode = @base.LoadMode;
          changed = true;
        }
        if (frameReference.LoadResult != @base.LoadResult)
        {
          frameReference.LoadResult = @base.LoadResult;
          changed = true;
        }
        if (frameReference.LoadName != @base.LoadName)
        {
          frameReference.LoadName = @base.LoadName;
          changed = true;
        }
      }
      // A null objectModelFrame from GetOrCreateFrame is written here too, clearing an existing
      // link.
      if (frameReference.GeometricFrame != objectModelFrame)
      {
        frameReference.GeometricFrame = objectModelFrame;
        changed = true;
      }
      if (!changed)
        return;
      Logger.Info("Update base data for base {0}", theBase.Name);
    }

    /// <summary>
    /// Handles external tools and non-workpiece bases, each matched against its own reference list.
    /// Tools and bases keep separate used-index sets, so a tool at index 3 does not protect a base
    /// at index 3.
    /// </summary>
    private void UpdateBases(Controller controller, IDeviceController deviceController, IKinematicMachine robot)
    {
      IList<ITcpReference> allExternalTcpReferences = ToolBaseManagement.GetAllExternalTcpReferences(deviceController);
      IList<IFrameReference> allNonWorkpieceReferences = ToolBaseManagement.GetAllNonWorkpieceReferences(deviceController);
      HashSet<int> usedToolIndices = new HashSet<int>();
      HashSet<int> usedBaseIndices = new HashSet<int>();
      IObjectStore service = robot.GetService<IObjectStore>();
      foreach (FrameObject frameObject in controller.Tools.Where(t => t.IsExternalTool).OfType<FrameObject>()
          .Union(controller.Bases.Where(b => !b.IsWorkPiece).OfType<FrameObject>()).ToList())
      {
        Tool tool = frameObject as Tool;
        if (tool != null)
        {
          // Recorded before matching, so RemoveRedundant keeps the reference at this index whether
          // it was updated or newly created.
          usedToolIndices.Add(frameObject.Index);
          // External tools use the full fallback and may get a new physical object; internal tools
          // in UpdateTools only look up an existing TCP.
          IGeometricTcp tcp = GetOrCreateTcp(tool, robot);
          ITcpReference tcpReference = allExternalTcpReferences.FirstOrDefault(t => t.Index == tool.Index);
          if (tcpReference != null)
          {
            UpdateTool(tool, tcpReference, tcp);
          }
          else
          {
            // This path calls the short overload directly rather than AddTcpReference, so the
            // firmware check and the extended load fields are not used for new external tools.
            ITcpReference newTcpReference = CommandProvider.GetCommand<IAddTcpReferenceToMachineCommand>(service).Execute(robot, tool.Name,
                tool.Index, tool.Frame, tool.LoadData, tool.LdcData);
            newTcpReference.Tcp = tcp;
            ToolBaseManagement.EnsureMotionMasterRelationForReference(newTcpReference);
            Logger.Info("Added new tool on index {0} with name {1}", tool.Index, tool.Name);
          }
        }
        else
        {
          // The cast holds because the loop set is built only from Tools and Bases.
          Base theBase = (Base) frameObject;
          usedBaseIndices.Add(theBase.Index);
          IGeometricFrame geometricFrame = GetOrCreateFrame(theBase);
          IFrameReference frameReference = allNonWorkpieceReferences.FirstOrDefault(t => t.Index == theBase.Index);
          if (frameReference != null)
          {
            UpdateBase(theBase, frameReference, geometricFrame);
          }
          else
          {
            var reference = CommandProvider.GetCommand<IAddFrameReferenceToMachineCommand>(service).Execute(robot, theBase.Name,
                theBase.Frame, theBase.Index);
            reference.GeometricFrame = geometricFrame;
            ToolBaseManagement.EnsureMotionMasterRelationForReference(reference);
            Logger.Info("Added new base on index {0} with name {1}", theBase.Index, theBase.Name);
          }
        }
      }
      // Runs after the loop so that every index in the model has been recorded before anything is
      // removed.
      RemoveRedundant(allExternalTcpReferences, usedToolIndices);
      RemoveRedundant(allNonWorkpieceReferences, usedBaseIndices);
    }

    private void UpdateBaseZombies(Controller controller, IDeviceController deviceController, IKinematicMachine robot)
    {
      // Holds the existing undefined base references, the set that entries
      // are matched against and redundant ones removed from.
      IList<IFrameReference> undefinedBases = ToolBaseManagement.GetAllUndefinedBases(deviceController);
      // Indices of undefined base entries seen in the model; references at any other index are
      // removed at the end.
      HashSet<int> usedIndices = new HashSet<int>();
      IObjectStore service = robot.GetService<IObjectStore>();
      // Manual enumeration with Dispose in finally, the same as a foreach loop.
      IEnumerator<FrameObject> enumerator = controller.BaseZombies.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          FrameObject zombie = enumerator.Current;
          usedIndices.Add(zombie.Index);
          IGeometricFrame geometricFrame = GetOrCreateFrame(zombie);
          IFrameReference frameReference = undefinedBases.FirstOrDefault(t => t.Index == zombie.Index);
          if (frameReference != null)
          {
            // Assigned here because UpdateZombie syncs only name, frame, load data and LDC.
            frameReference.GeometricFrame = geometricFrame;
            UpdateZombie(zombie, frameReference);
          }
          else
          {
            var reference = CommandProvider.GetCommand<IAddFrameReferenceToMachineCommand>(service).Execute(robot, zombie.Name,
                zombie.Frame, zombie.Index);
            reference.GeometricFrame = geometricFrame;
            // Flags the new reference as an undefined object. The existing-reference branch does
            // not set this flag again.
            reference.PropertiesRoot.SetValue("IsUndefinedObject", true);
            Logger.Info("Added new undefined base object on index {0} with name {1}", zombie.Index, zombie.Name);
          }
        }
      }
      finally
      {
        enumerator.Dispose();
      }
      RemoveRedundant(undefinedBases, usedIndices);
    }

    /// <summary>
    /// Looks up the LDC reaction by the reference's Index; a missing index resets it to
    /// LdcReaction.Empty. Example: with data only for index 3, a reference at 3 gets that reaction
    /// and one at 4 is cleared.
    /// </summary>
    private void UpdateLdc(IFrameTcpBaseReference tcp, Dictionary<int, LdcReaction> ldcData)
    {
      LdcReaction ldcReaction;
      if (ldcData.TryGetValue(tcp.Index, out ldcReaction))
        tcp.Ldc = ldcReaction;
      else
        tcp.Ldc = LdcReaction.Empty;
    }

    /// <summary>
    /// Collects the parent machines of bases first, then tools, so the same machine can appear
    /// several times. The seen set makes sure each transformation name is written at most once, and
    /// the first model in that order wins.
    /// </summary>
    private void UpdateMachines(Controller controller, IDeviceController deviceController)
    {
      MeasurementDataAccessor measurementDataAccessor = new MeasurementDataAccessor(deviceController, AtomsServices.ObjectStore,
        new HashedPathProvider(AtomsServices.TheCell));
      IEnumerable<Machine> baseMachines = controller.Bases.Where(b => b.ParentMachine != null).Select(b => b.ParentMachine);
      IEnumerable<Machine> toolMachines = controller.Tools.Where(t => t.ParentMachine != null).Select(t => t.ParentMachine);
      IEnumerable<Machine> parentMachines = baseMachines.Concat(toolMachines);
      HashSet<string> seenTransformationNames = new HashSet<string>();
      foreach (Machine model in parentMachines)
      {
        MachineTransformationIdentifier transformationIdentifier = objectFinder.FindTransformationIdentifierFor(model);
        if (transformationIdentifier == null)
        {
          // An unresolved machine is only logged; the loop goes on with the next one.
          Logger.Warning("Could not find kinematic machine {0}.", model.Name);
        }
        else
        {
          if (seenTransformationNames.Contains(transformationIdentifier.TransformationName))
            continue;
          seenTransformationNames.Add(transformationIdentifier.TransformationName);
          // No value means no measurement data is stored for this transformation.
          Frame? measurementData = measurementDataAccessor.GetMeasurementData(transformationIdentifier);
          // Writes only when stored data is missing or differs from model.Root, and the
          // transformation is not this controller's own robot. Example: a robot of another
          // controller with differing data is updated; this controller's robot is skipped even
          // when its data differ.
          if ((!measurementData.HasValue || !(measurementData.Value == model.Root)) && (!transformationIdentifier.IsRobot || !deviceController.Equals(transformationIdentifier.Controller)))
          {
            measurementDataAccessor.SetMeasurementData(transformationIdentifier, model.Root);
            Logger.Warning("Measurement data of {0} were updated", transformationIdentifier.TransformationDescription);
          }
        }
      }
    }

    /// <summary>
    /// Same compare-and-copy pattern as UpdateBase, over all tool fields including the Tcp link,
    /// with one log line when anything changed.
    /// </summary>
    private void UpdateTool(Tool tool, ITcpReference tcpReference, IGeometricTcp objectModelTcp)
    {
      bool changed = false;
      if (tcpReference.DisplayName != tool.Name)
      {
        tcpReference.DisplayName = tool.Name;
        changed = true;
      }
      if (tcpReference.Frame != tool.Frame)
      {
        tcpReference.Frame = tool.Frame;
        changed = true;
      }
      if (tcpReference.LoadData != tool.LoadData)
      {
        tcpReference.LoadData = tool.LoadData;
        changed = true;
      }
      if (tcpReference.Tcp != objectModelTcp)
      {
        tcpReference.Tcp = objectModelTcp;
        changed = true;
      }
      if (tcpReference.Ldc != tool.LdcData)
      {
        tcpReference.Ldc = tool.LdcData;
        changed = true;
      }
      if (tcpReference.LoadMode != tool.LoadMode)
      {
        tcpReference.LoadMode = tool.LoadMode;
        changed = true;
      }
      if (tcpReference.LoadResult != tool.LoadResult)
      {
        tcpReference.LoadResult = tool.LoadResult;
        changed = true;
      }
      if (tcpReference.LoadName != tool.LoadName)
      {
        tcpReference.LoadName = tool.LoadName;
        changed = true;
      }
      if (!changed)
        return;
      Logger.Info("Update tool data for tool {0}", tool.Name);
    }

    /// <summary>
    /// Handles internal tools and workpiece bases. Tool TCPs come only from an existing lookup and
    /// may be null, while workpiece frames fall back to a new physical object.
    /// </summary>
    private void UpdateTools(Controller controller, IDeviceController deviceController, IKinematicMachine robot)
    {
      IList<ITcpReference> allNonExternalTcpReferences = ToolBaseManagement.GetAllNonExternalTcpReferences(deviceController);
      IList<IFrameReference> workpieceReferences = ToolBaseManagement.GetAllWorkpieceReferences(deviceController);
      HashSet<int> usedToolIndices = new HashSet<int>();
      HashSet<int> usedWorkpieceIndices = new HashSet<int>();
      IObjectStore service = robot.GetService<IObjectStore>();
      foreach (FrameObject toolOrBase in GetTools(controller))
      {
        Tool tool = toolOrBase as Tool;
        if (tool != null)
        {
          usedToolIndices.Add(tool.Index);
          // No creation fallback here; a null result is passed on and written to the reference as
          // its Tcp.
          IGeometricTcp geometricTcp = objectFinder.FindExistingTcpFor(tool);
          ITcpReference tcpReference = allNonExternalTcpReferences.FirstOrDefault(t => t.Index == tool.Index);
          if (tcpReference != null)
          {
            UpdateTool(tool, tcpReference, geometricTcp);
          }
          else
          {
            // Goes through AddTcpReference, so new internal tools get the extended load fields
            // when the firmware supports them.
            var tcpReference1 = AddTcpReference(deviceController, robot, service, tool);
            tcpReference1.Tcp = geometricTcp;
            ToolBaseManagement.EnsureMotionMasterRelationForReference(tcpReference1);
            Logger.Info("Added new tool on index {0} with name {1}", tool.Index, tool.Name);
          }
        }
        else
        {
          Base workPiece = (Base) toolOrBase;
          // Guards the contract with GetTools: only workpiece bases should reach this branch.
          if (!workPiece.IsWorkPiece)
            throw new System.InvalidOperationException("Only bases that work pieces can be imported in UpdateTools method");
          usedWorkpieceIndices.Add(workPiece.Index);
          IGeometricFrame geometricFrame = GetOrCreateWorkPieceFrame(workPiece, robot);
          IFrameReference frameReference = workpieceReferences.FirstOrDefault(t => t.Index == workPiece.Index);
          if (frameReference != null)
          {
            UpdateBase(workPiece, frameReference, geometricFrame);
          }
          else
          {
            var reference = CommandProvider.GetCommand<IAddFrameReferenceToMachineCommand>(service).Execute(robot, toolOrBase.Name,
                toolOrBase.Frame, toolOrBase.Index);
            // Only LoadData and Ldc are copied onto the new workpiece reference here. Unlike new
            // tools, EnsureMotionMasterRelationForReference is not called for it.
            reference.LoadData = toolOrBase.LoadData;
            reference.Ldc = toolOrBase.LdcData;
            reference.GeometricFrame = geometricFrame;
            Logger.Info("Added new base on index {0} with name {1}", toolOrBase.Index, toolOrBase.Name);
          }
        }
      }
      RemoveRedundant(allNonExternalTcpReferences, usedToolIndices);
      RemoveRedundant(workpieceReferences, usedWorkpieceIndices);
    }

    /// <summary>
    /// Resets LDC on undefined tools, internal tools and workpiece references; external tools and
    /// non-workpiece bases keep their values. References whose index is absent from ldcData are set
    /// to Empty.
    /// </summary>
    private void UpdateToolsWithLcdData(Dictionary<int, LdcReaction> ldcData, IDeviceController deviceController, IKinematicMachine robot)
    {
      foreach (ITcpReference tcp in ToolBaseManagement.GetAllUndefinedTools(deviceController))
        UpdateLdc(tcp, ldcData);
      foreach (ITcpReference tcp in ToolBaseManagement.GetAllNonExternalTcpReferences(deviceController))
        UpdateLdc(tcp, ldcData);
      foreach (IFrameReference tcp in ToolBaseManagement.GetAllWorkpieceReferences(deviceController))
        UpdateLdc(tcp, ldcData);
    }

    /// <summary>
    /// Mirrors UpdateBaseZombies for undefined tools, but the TCP is only looked up and never
    /// created, so it may be null.
    /// </summary>
    private void UpdateToolZombies(Controller controller, IDeviceController deviceController, IKinematicMachine robot)
    {
      IList<ITcpReference> undefinedTools = ToolBaseManagement.GetAllUndefinedTools(deviceController);
      HashSet<int> usedIndices = new HashSet<int>();
      IObjectStore service = robot.GetService<IObjectStore>();
      IEnumerator<FrameObject> enumerator = controller.ToolZombies.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          FrameObject zombie = enumerator.Current;
          usedIndices.Add(zombie.Index);
          IGeometricTcp geometricTcp = objectFinder.FindExistingTcpFor(zombie);
          ITcpReference tcpReference = undefinedTools.FirstOrDefault(t => t.Index == zombie.Index);
          if (tcpReference != null)
          {
            // Set before UpdateZombie, which does not compare or log the Tcp link.
            tcpReference.Tcp = geometricTcp;
            UpdateZombie(zombie, tcpReference);
          }
          else
          {
            var reference = CommandProvider.GetCommand<IAddTcpReferenceToMachineCommand>(service).Execute(robot, zombie.Name,
                zombie.Index, zombie.Frame, zombie.LoadData, zombie.LdcData);
            // Undefined tools are linked to a matching TCP on creation when one exists.
            reference.Tcp = geometricTcp;
            // Marks the new reference as undefined, in the same way as new undefined bases.
            reference.PropertiesRoot.SetValue("IsUndefinedObject", true);
            Logger.Info("Added new undefined tool object on index {0} with name {1}", zombie.Index, zombie.Name);
          }
        }
      }
      finally
      {
        enumerator.Dispose();
      }
      RemoveRedundant(undefinedTools, usedIndices);
    }

    /// <summary>
    /// Syncs name, frame, load data and LDC from the model entry and logs once if any changed.
    /// Callers set the geometric link themselves before calling.
    /// </summary>
    private void UpdateZombie(FrameObject zombie, IFrameTcpBaseReference undefinedObject)
    {
      bool changed = false;
      if (undefinedObject.DisplayName != zombie.Name)
      {
        undefinedObject.DisplayName = zombie.Name;
        changed = true;
      }
      if (undefinedObject.Frame != zombie.Frame)
      {
        undefinedObject.Frame = zombie.Frame;
        changed = true;
      }
      if (undefinedObject.LoadData != zombie.LoadData)
      {
        undefinedObject.LoadData = zombie.LoadData;
        changed = true;
      }
      if (undefinedObject.Ldc != zombie.LdcData)
      {
        undefinedObject.Ldc = zombie.LdcData;
        changed = true;
      }
      if (!changed)
        return;
      Logger.Info("Update load data data for undefined object {0}", zombie.Name);
    }
  }
}
