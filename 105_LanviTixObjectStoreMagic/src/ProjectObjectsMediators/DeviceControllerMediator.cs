/*
 * Keeps one robot controller in the object store and its robot in the simulation in step, in both
 * directions. ApplyObjectStoreValuesToSim pushes controller data into the simulation: read-only
 * controller properties, RCS module choice, signal map sizes and fast measurement. When asked, it
 * also pushes motion relations and the base and tool tables. ApplySimValuesToObjectStore pulls the
 * display name, base address, motion masters, bases and tools back. Both directions share the
 * lazily found Robot, the tool/base management service and the optional workpiece positioner
 * interface. A BaseAddress change on the controller is pushed to the simulation's online address
 * as soon as it happens.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Configuration;
using BelneVel.MadaConfiguration;
using LanviTix.ObjectStoreMagic.SimObjectsHelpers;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Properties;
using LanviTix.ProgrammingCore.Online;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators {
  internal partial class DeviceControllerMediator : MediatorBase {
    /// <summary>
    /// Suffix pattern for renaming clashing frame names: name and counter, so "Base" with counter 1
    /// becomes "Base_1".
    /// </summary>
    private const string LanviTixRobotFramesNameFormat = "{0}_{1}";
    private readonly IToolBaseManagement toolBaseManagementService;
    private IKinematicMachine robot;
    /// <summary>
    /// Positioner interface of the simulated robot, or null when it has none; every
    /// positioner-related step checks for null first and returns early or skips. Dispose sets it
    /// back to null.
    /// </summary>
    private IOneToManyInterface workPiecePositioner;

    /// <summary>
    /// DeviceController and SimRobot must be assigned before EnsureControllerPropertiesForSim runs,
    /// because it reads both, so the simulation component carries the controller properties from
    /// construction on.
    /// </summary>
    public DeviceControllerMediator(IDeviceController deviceController, IRobot simRobot, IApplication application,
      IObjectStore objectStore) : base(application, objectStore) {
      DeviceController = deviceController;
      DeviceController.PropertyChanged += OnObjectStoreDeviceControllerPropertyChanged;
      SimRobot = simRobot;

      toolBaseManagementService = Utils.GetAfService<IToolBaseManagement>();

      workPiecePositioner = Utils.GetWorkpiecePositionerInterface(SimRobot.Component);
      EnsureControllerPropertiesForSim();
    }

    private IDeviceController DeviceController { get; }
    /// <summary>
    /// Cached lazily: the first active device that is a kinematic machine flagged as robot. A null
    /// result is not cached, so later reads search again until a robot is found.
    /// </summary>
    private IKinematicMachine Robot => robot ?? (robot = DeviceController.ActiveDevices
                                         .FirstOrDefault(d => d is IKinematicMachine robot && robot.IsRobot)
                                       as IKinematicMachine);
    private IRobot SimRobot { get; }


    /// <summary>
    /// Controller properties, signal maps and fast measurement are always applied. Motion
    /// relations, bases and tools are applied only when overwriteSceneInfo is true, inside one
    /// change batch on the sim robot controller.
    /// </summary>
    internal override void ApplyObjectStoreValuesToSim(bool overwriteSceneInfo) {
      EnsureControllerPropertiesForSim();
      var resourceList = DeviceController.Resources;
      // The index-1 start and the port count for both digital inputs and outputs come from the
      // controller's predefined resource lists.
      AdjustSignalMap(SimRobot.Executor.DigitalInputSignals,
        resourceList[PredefinedResourceList.DigitumIn.ToString()]);
      AdjustSignalMap(SimRobot.Executor.DigitalOutputSignals,
        resourceList[PredefinedResourceList.DigitumOut.ToString()]);
      FastMeasurementHelper.AdjustFastMeasurement(SimRobot.Component,
        FastMeasurementHelper.IsFastMeasurementActivated(DeviceController));
      if (!overwriteSceneInfo) {
        return;
      }

      var simRobotController = SimRobot.RobotController;
      simRobotController.BeginChangeBatch();
      AdjustSimMotionRelations();
      AdjustSimBases(simRobotController, DeviceController);
      AdjustSimTools(simRobotController, DeviceController);
      simRobotController.EndChangeBatch();
    }

    /// <summary>
    /// Order matters: motion relations come before bases and tools, because each base and tool
    /// update ends with EnsureMotionMasterRelationForReference.
    /// </summary>
    internal override void ApplySimValuesToObjectStore() {
      AdjustObjectStoreDisplayName();
      AdjustObjectStoreBaseAddress();
      AdjustObjectStoreMotionRelations();
      AdjustObjectStoreBases(DeviceController, SimRobot.RobotController);
      AdjustObjectStoreTools(DeviceController, SimRobot.RobotController);
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        workPiecePositioner = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Forces the map to start at 1 and to have as many ports as the resource list's MaxCount.
    /// Properties are written only when they differ, and all writes go through the named properties
    /// inside one change batch.
    /// </summary>
    private static void AdjustSignalMap(ISignalMap signalMap, IResourceListDescription resourceListDescription) {
      signalMap.BeginChangeBatch();
      if (signalMap.StartIndex != 1) {
        signalMap.GetProperty("StartIndex").Value = 1;
      }

      if (signalMap.PortCount != resourceListDescription.MaxCount) {
        signalMap.GetProperty("Ports").Value = resourceListDescription.MaxCount;
      }

      signalMap.EndChangeBatch();
    }

    /// <summary>
    /// Scans only frames from simIndex onward, which are not yet named in the current pass. Any
    /// frame whose name equals desiredName, ignoring case, gets "_autoRenamed" appended, so the
    /// frame about to take that name is the only one holding it.
    /// </summary>
    private static void EnsureRobotFrameNameIsNotAlreadyUsed(string desiredName, int simIndex,
      IList<IRobotFrame> robotFrames) {
      for (var i = simIndex; i < robotFrames.Count; i++) {
        var simRobotFrame = robotFrames[i];
        if (desiredName.Equals(simRobotFrame.Name, StringComparison.OrdinalIgnoreCase)) {
          simRobotFrame.Name = simRobotFrame.Name + "_autoRenamed";
        }
      }
    }

    /// <summary>
    /// Recurses with the formatted name as the new desiredName, so suffixes stack. With known
    /// ["Base", "Base_1"], "Base" becomes "Base_1", which is taken, and then "Base_1_2" is
    /// returned. Names are compared ignoring case.
    /// </summary>
    private static string GetNextDesiredFreeName(string desiredName, IEnumerable<string> knownNames, int index) {
      var list = knownNames.ToList();
      if (!list.Any(name => desiredName.Equals(name, StringComparison.OrdinalIgnoreCase))) {
        return desiredName;
      }

      return GetNextDesiredFreeName(
        string.Format(LanviTixRobotFramesNameFormat, desiredName, ++index), //NOSONAR
        list, index);
    }

    /// <summary>
    /// A frame counts as unused only if three things hold: its name contains "_DATA[", it has no
    /// node or sits on a node named mountplate (ignoring case), and its transformation is the
    /// identity. Any other frame is treated as used.
    /// </summary>
    private static bool IsRobotFrameNotUsed(IRobotFrame robotFrame) {
      if (robotFrame.Name.Contains("_DATA[")) {
        //only default names will be used
        if (robotFrame.Node == null || "mountplate".Equals(robotFrame.Node.Name, StringComparison.OrdinalIgnoreCase)) {
          return robotFrame.TransformationInReference.IsIdentity; //has to be default
        }
      }

      return false;
    }

    /// <summary>
    /// When the sim frame hangs on a node, the frame reference is looked up on the robot's default
    /// end node and replaces controllerBase. It is found by the geometric frame that
    /// EnsureGeometricFrame yields. If nothing is found, controllerBase is deleted and a new base
    /// is created at desiredIndex. An update keeps the existing LoadData and Ldc and changes only
    /// name, frame, geometric frame and index.
    /// </summary>
    private void AdjustObjectStoreBase(IRobotFrame robotFrame, int desiredIndex,
      IFrameReference controllerBase) {
      IGeometricFrame geometricFrame = null;
      var frameReference = controllerBase;
      if (robotFrame.Node != null) {
        geometricFrame = EnsureGeometricFrame(robotFrame);

        // Only the first geometric state of the default end node is searched; a missing state
        // yields null and leads to the create branch.
        frameReference = Robot.GetDefaultEndnode().GeometricStates.FirstOrDefault()?.FrameReferences
          .FirstOrDefault(reference => reference.GeometricFrame == geometricFrame);
      }

      if (frameReference != null) {
        var frameChangeDescription =
          new FrameChangeDescription {
            DisplayName = robotFrame.Name,
            UserDefinedName = false,
            Frame = robotFrame.GetPosition().ToAtomsFrame(),
            GeometricFrame = geometricFrame,
            Index = desiredIndex,
            LoadData = frameReference.LoadData,
            Ldc = frameReference.Ldc
          };

        toolBaseManagementService.UpdateFrame(frameReference, //NOSONAR
          frameChangeDescription, FrameChangeParameters.SilentWithoutUpdate);
      } else {
        if (controllerBase != null) {
          toolBaseManagementService.Delete(controllerBase);
        }

        frameReference =
          toolBaseManagementService.CreateBase(Robot, desiredIndex, robotFrame.Name, robotFrame.GetPosition()
            .ToAtomsFrame());

        frameReference.GeometricFrame = geometricFrame;
      }

      toolBaseManagementService.EnsureMotionMasterRelationForReference(frameReference);
    }

    /// <summary>
    /// Only called when robotFrame.Node is non-null. The owner is the node's kinematic node, or
    /// else the component's physical object. A geometric frame there is reused by matching
    /// DisplayName to the frame name, otherwise a new one is added with that name.
    /// </summary>
    private IGeometricFrame EnsureGeometricFrame(IRobotFrame robotFrame) {
      var machine = robotFrame.Node?.GetKinematicNode()
                    ?? robotFrame.Node.Component.GetDomainObject<IPhysicalObject>();

      var geometricFrame = machine.GeometricFrames
        .FirstOrDefault(f => f.DisplayName == robotFrame.Name);
      if (geometricFrame != null) {
        return geometricFrame;
      }

      geometricFrame = machine.GeometricFrames.AddNew();
      geometricFrame.DisplayName = robotFrame.Name;
      return geometricFrame;
    }

    private void AdjustObjectStoreBaseAddress() {
      // A blank or missing online address leaves BaseAddress unchanged instead of clearing it.
      if (string.IsNullOrWhiteSpace(SimRobot.Component?.GetKrlExecutor()?.OnlineAddress)) {
        return;
      }

      DeviceController.BaseAddress = SimRobot.Component.GetKrlExecutor()?.OnlineAddress.GetIpAddress();
    }

    /// <summary>
    /// Sets the controller's base count to the sim count, then walks sim bases with 1-based
    /// indices. Used bases update or replace the controller base with the same index. Afterwards
    /// every controller base not matched by index to a used frame is deleted, including those at
    /// indices of unused default frames.
    /// </summary>
    private void AdjustObjectStoreBases(IDeviceController deviceController, IRobotController simRobotController) {
      if (simRobotController == null) {
        return;
      }

      var simBasesDefinitions = simRobotController.Bases;
      toolBaseManagementService.SetBasesCount(deviceController, simBasesDefinitions.Count);
      var controllerBases = toolBaseManagementService.GetBases(deviceController).ToList();
      var reusedWovBases = new List<IFrameTcpBaseReference>(controllerBases.Count);

      for (var index = 1; index <= simBasesDefinitions.Count; ++index) {
        var simBaseDefinition = simBasesDefinitions[index - 1];
        if (!IsRobotFrameNotUsed(simBaseDefinition)) {
          var controllerBase = controllerBases.FirstOrDefault(t => t.Index == index);

          if (controllerBase != null) {
            reusedWovBases.Add(controllerBase);
          }

          AdjustObjectStoreBase(simBaseDefinition, index, controllerBase as IFrameReference);
        }
      }

      foreach (var unusedTool in controllerBases.Where(t => !reusedWovBases.Contains(t))) {
        toolBaseManagementService.Delete(unusedTool);
      }
    }

    private void AdjustObjectStoreDisplayName() {
      var devCtrlCellPath = Utils.GetRelativeCellPath(DeviceController);

      // Prefers the name of a world component that is not a Kss robot and whose
      // WoVDeviceControllerSystemPath property equals this controller's relative cell path,
      // ignoring case. A missing property reads as null and never matches. If no component
      // matches, the sim robot controller's name is used.
      var cachedInstance = Application.World.Components.FirstOrDefault(c => 
      !c.IsKssRobot() 
      && devCtrlCellPath.Equals(c.GetPropertyValue<string>("WoVDeviceControllerSystemPath", () => null), 
        StringComparison.OrdinalIgnoreCase));

      DeviceController.DisplayName = cachedInstance?.Name 
                                     ?? SimRobot.RobotController.Name;
    }

    /// <summary>
    /// Rebuilds the list from scratch, so masters no longer found by GetMotionMasters are dropped.
    /// </summary>
    private void AdjustObjectStoreMotionRelations() {
      var motionMasters = Robot.MotionMasters;
      motionMasters.Clear();
      foreach (var motionMaster in GetMotionMasters()) {
        motionMasters.Add(motionMaster);
      }
    }

    //Wird auf Blockebene auch gemacht, hier nur für WPPositioner nötig, da diese im VC (-PublishTool), anders als KSS im VW, leider nicht berücksichtigt sind.
    private IEnumerable<IKinematicMachine> GetMotionMasters() {
      if (workPiecePositioner != null) {
        foreach (var simComponent in workPiecePositioner.ConnectedComponents) {
          var wpPositioner = Utils.GetDomainObject<IKinematicMachine>(simComponent);
          if (wpPositioner != null) {
            yield return wpPositioner;
          }
        }
      }

      foreach (var conveyor in DeviceController.ActiveDevices.OfType<IKinematicMachine>().Where(d =>
        d.PropertiesRoot.ContainsNode("Conveyor"))) {
        yield return conveyor;
      }

      if (DeviceController.Team == null) {
        yield break;
      }

      foreach (var teamController in DeviceController.Team.Controllers.Where(c => !Equals(c, DeviceController))) {
        var machines = teamController.GetKinematicMachines();
        var controllerRobot = machines.FirstOrDefault(m => m.IsRobot);
        if (controllerRobot == null) {
          continue;
        }

        var robotPositioner = controllerRobot.GetHoldingMachine();
        yield return controllerRobot;

        foreach (var robotPart in machines.Where(m => m != controllerRobot && m != robotPositioner)) {
          yield return robotPart;
        }
      }
    }

    /// <summary>
    /// Mirrors AdjustObjectStoreBase, with three differences. A geometric TCP is found or added
    /// only when the frame's node belongs to a physical object other than Robot. Load data is taken
    /// from the sim frame rather than kept. New tools are created with an empty LDC reaction.
    /// </summary>
    private void AdjustObjectStoreTool(IRobotFrame robotFrame, int desiredIndex,
      ITcpReference controllerTool) {
      IGeometricTcp geometricTcp = null;
      var tcpReference = controllerTool;
      var simKinematicNode = robotFrame.Node?.Component.GetDomainObject<IPhysicalObject>();
      if (simKinematicNode != null && simKinematicNode != Robot) {
        geometricTcp = simKinematicNode.ToolsTcp.FirstOrDefault(t => t.DisplayName == robotFrame.Name) ??
                       simKinematicNode.ToolsTcp.AddNew();
        geometricTcp.DisplayName = robotFrame.Name;
        tcpReference = Robot.GetDefaultEndnode().GeometricStates.FirstOrDefault()?.TcpReferences
          .FirstOrDefault(reference => reference.Tcp == geometricTcp);
      }

      if (tcpReference != null) {
        var frameChangeDescription =
          new FrameChangeDescription {
            DisplayName = robotFrame.Name,
            UserDefinedName = false,
            Frame = robotFrame.GetPosition().ToAtomsFrame(),
            GeometricTcp = geometricTcp,
            Index = desiredIndex,
            LoadData = robotFrame.GetLoadData(),
            Ldc = tcpReference.Ldc
          };

        toolBaseManagementService.UpdateFrame(tcpReference,
          frameChangeDescription, FrameChangeParameters.SilentWithoutUpdate);
      } else {
        if (controllerTool != null) {
          toolBaseManagementService.Delete(controllerTool);
        }

        tcpReference = toolBaseManagementService.CreateTool(Robot, desiredIndex, robotFrame.Name, robotFrame.GetPosition()
          .ToAtomsFrame(), robotFrame.GetLoadData(), LdcReaction.Empty);

        tcpReference.Tcp = geometricTcp;
      }
      toolBaseManagementService.EnsureMotionMasterRelationForReference(tcpReference);
    }

    /// <summary>
    /// Same sync as for bases: resize the controller tool list to the sim count and update used
    /// tools by 1-based index. Then delete controller tools whose index matched no used sim frame.
    /// </summary>
    private void AdjustObjectStoreTools(IDeviceController deviceController, IRobotController simRobotController) {
      if (simRobotController == null) {
        return;
      }

      var simToolsDefinitions = simRobotController.Tools;
      toolBaseManagementService.SetToolsCount(deviceController, simToolsDefinitions.Count);
      var controllerTools = toolBaseManagementService.GetTools(deviceController).ToList();
      var reusedWovTools = new List<IFrameTcpBaseReference>(controllerTools.Count);
      for (var index = 1; index <= simToolsDefinitions.Count; ++index) {
        var simToolDefinition = simToolsDefinitions[index - 1];
        if (!IsRobotFrameNotUsed(simToolDefinition)) {
          var controllerTool = controllerTools.FirstOrDefault(t => t.Index == index);

          if (controllerTool != null) {
            reusedWovTools.Add(controllerTool);
          }

          AdjustObjectStoreTool(simToolDefinition, index, controllerTool as ITcpReference);
        }
      }

      foreach (var unusedTool in controllerTools.Where(t => !reusedWovTools.Contains(t))) {
        toolBaseManagementService.Delete(unusedTool);
      }
    }

    /// <summary>
    /// A blank version leaves the RCS settings untouched. Unless the
    /// AllowRcsVersionDifferentFromFirmwareVersion flag is set, allowed values that do not match
    /// the version are removed.
    /// </summary>
    private void AdjustRcsSettings(string version) {
      if (string.IsNullOrWhiteSpace(version)) {
        return;
      }

      var rrsRobotController = SimRobot.Executor.RrsRobotController;
      var rcsAllowedValues = rrsRobotController.GetProperty("Rcs").AllowedValues;

      if (!AppSettings.Flag("AllowRcsVersionDifferentFromFirmwareVersion")) {
        foreach (var allowedValue in rcsAllowedValues.Where(v => !IsMatchingRcsVersion(version, v)).ToList()) {
          rcsAllowedValues.Remove(allowedValue);
        }
      }

      // If nothing matches, RCS is turned off, the problem is logged, and an option built from the
      // version is added. That option contains the version, so the lookup below still finds a
      // module.
      if (!rcsAllowedValues.Any(allowedValue => IsMatchingRcsVersion(version, allowedValue))) {
        rrsRobotController.UseRcs = false;
        LogString($"No RCS support for '{version}' is installed! RCS support was disabled.");
        var option = "LANDALIA " + version;
        rcsAllowedValues.Add(new PropertyAllowedValue(option, option, option));
      }

      rrsRobotController.RcsModule = rcsAllowedValues.FirstOrDefault(v => IsMatchingRcsVersion(version, v))
        ?.Value as string;
    }

    /// <summary>
    /// A value matches when its string value, Name or LocalizedName contains the version as a
    /// substring; any one of the three is enough.
    /// </summary>
    private static bool IsMatchingRcsVersion(string version, PropertyAllowedValue v) {
      return v.Value is string stringValue && stringValue.Contains(version)
             || v.Name.Contains(version) || v.LocalizedName.Contains(version);
    }

    private void AdjustSceneControllerBaseAddress() {
      WriteHostAndBaseAddressToOnlineAddress();
    }

    /// <summary>
    /// First fills an empty BaseAddress from the executor's online address. Then it rebuilds the
    /// online address from BaseAddress when the current one does not contain it, so the object
    /// store value wins when both exist.
    /// </summary>
    private void WriteHostAndBaseAddressToOnlineAddress() {
      var krlRobotExecutor = SimRobot.Component.GetKrlExecutor(); //NOSONAR

      //Just in case the BaseAddress has not been set to ObjectStore before.
      if (krlRobotExecutor != null && string.IsNullOrEmpty(DeviceController.BaseAddress) && !string.IsNullOrEmpty(krlRobotExecutor.OnlineAddress)) {
        DeviceController.BaseAddress = krlRobotExecutor.OnlineAddress.GetIpAddress();
      }

      if (krlRobotExecutor != null && !krlRobotExecutor.OnlineAddress.Contains(DeviceController.BaseAddress)) {
        krlRobotExecutor.OnlineAddress = OnlineAddressExtensions.CreateOnlineAddress(DeviceController.BaseAddress);
      }
    }

    /// <summary>
    /// Grows the sim base list up to the controller's count, naming new entries BASE_DATA[n] from
    /// the current count plus one. With 3 sim bases and 5 controller bases, it creates BASE_DATA[4]
    /// and BASE_DATA[5]. It never shrinks the list, and the growth must come first because
    /// AdjustSimRobotFrames indexes frames by controller index.
    /// </summary>
    private void AdjustSimBases(IRobotController simRobotController, IDeviceController deviceController) {
      var simBasesDefinitions = simRobotController.Bases;
      for (var count = simBasesDefinitions.Count + 1; count <= toolBaseManagementService.GetBasesCount(deviceController);
           count++) {
        simRobotController.CreateBase($"BASE_DATA[{count}]", true);
      }

      AdjustSimRobotFrames(simBasesDefinitions, toolBaseManagementService.GetBases(deviceController),
        "BASE_DATA[{0}]", false);
    }

    //Wird auf Blockebene auch gemacht, hier nur für WPPositioner nötig, da diese im VC (-PublishTool), anders als KSS im VW, leider nicht berücksichtigt sind.
    private void AdjustSimMotionRelations() {
      if (workPiecePositioner == null) {
        return;
      }

      var changedConnections = false;
      foreach (var motionMaster in Robot.MotionMasters) {
        changedConnections |= EnsureConnectedComponents(motionMaster.GetSimComponent());
      }

      if (changedConnections) {
        SimRobot.Component.Rebuild();
      }
    }

    /// <summary>
    /// The node is re-pointed only when the referenced object's component differs from the frame's
    /// current component. It goes to that component's robot flange if the component is a robot,
    /// else to its root node. If the component cannot be resolved, the node becomes null.
    /// </summary>
    private void AdjustSimRobotFrame(bool setLoadData, IRobotFrame simFrame, string desiredName,
      IFrameTcpBaseReference frameTcpBaseReference) {
      simFrame.Name = desiredName;
      // Because of sim bugs in ToolManagement-LoadData we cannot us "AsUIData" from create framework
      simFrame.GetOrCreateProperty<string>("Description").Value = frameTcpBaseReference.Description;
      simFrame.IpoMode = Utils.GetSimIpoMode(toolBaseManagementService.GetInterpolationMode(frameTcpBaseReference));
      if (frameTcpBaseReference.ReferencedObject != null) {
        var referencedComponent = frameTcpBaseReference.ReferencedObject.GetRelativeCellPath().GetSimComponent();
        if (referencedComponent != simFrame.Node?.Component) {
          simFrame.Node = referencedComponent?.GetRobot()?.RobotController?.FlangeNode
                          ?? referencedComponent?.RootNode;
        }
      }

      simFrame.TransformationInReference = frameTcpBaseReference.Frame.ToMatrix();
      if (setLoadData) {
        simFrame.SetLoadData(frameTcpBaseReference.LoadData);
      }
    }

    /// <summary>
    /// Controller frames are processed by ascending Index, each on sim frame Index - 1. Each gets a
    /// name made unique against names already assigned in this pass, and later frames holding that
    /// name are renamed first. Sim frames with no controller counterpart are reset: pattern name
    /// (index 2 gives BASE_DATA[3]), no node, zero transform, Spl interpolation and, for tools, the
    /// default load data.
    /// </summary>
    private void AdjustSimRobotFrames(IList<IRobotFrame> robotFrames,
      IEnumerable<IFrameTcpBaseReference> controllerFrames, string namePattern, bool setLoadData) {
      var adjustedIndices = new List<int>();
      var zeroFrame = Frame.Zero.ToMatrix();
      foreach (var baseReference in controllerFrames.OrderBy(p => p.Index)) {
        var index = baseReference.Index - 1;
        var simFrame = robotFrames[index];
        var desiredFreeName = GetNextDesiredFreeName(baseReference.DisplayName,
          adjustedIndices.Select(i => robotFrames[i].Name).ToList(), 0);
        adjustedIndices.Add(index);
        EnsureRobotFrameNameIsNotAlreadyUsed(desiredFreeName, index + 1, robotFrames);
        AdjustSimRobotFrame(setLoadData, simFrame, desiredFreeName, baseReference);
      }

      var defaultLoadData = Robot.GetDefaultEndnode().DefaultLoadData;

      for (var i = 0; i < robotFrames.Count; i++) {
        if (!adjustedIndices.Contains(i)) {
          var simBase = robotFrames[i];
          simBase.Name = string.Format(namePattern, i + 1);
          simBase.Node = null;
          simBase.TransformationInReference = zeroFrame;
          simBase.IpoMode = RobotFrameIpoMode.Spl;
          if (setLoadData) {
            simBase.SetLoadData(defaultLoadData);
          }
        }
      }
    }

    /// <summary>
    /// Same growth as AdjustSimBases but for tools. Load data is set too, since tools carry it and
    /// bases do not.
    /// </summary>
    private void AdjustSimTools(IRobotController simRobotController, IDeviceController deviceController) {
      var simToolsDefinitions = simRobotController.Tools;
      for (var count = simToolsDefinitions.Count + 1;
           count <= toolBaseManagementService.GetToolsCount(deviceController);
           count++) {
        simRobotController.CreateTool($"TOOL_DATA[{count}]", true);
      }

      AdjustSimRobotFrames(simToolsDefinitions, toolBaseManagementService.GetTools(deviceController),
        "TOOL_DATA[{0}]", true);
    }

    /// <summary>
    /// Returns false when the component is already connected. Otherwise it connects the first
    /// interface behavior that has an unconnected section with a field exporting joints, rebuilds
    /// that component and returns true. It returns false if no such interface exists.
    /// </summary>
    private bool EnsureConnectedComponents(ISimComponent motionMasterComponent) {
      if (workPiecePositioner.ConnectedComponents.Contains(motionMasterComponent)) {
        return false;
      }

      foreach (var motionMasterInterface in motionMasterComponent.Behaviors.OfType<ISimInterface>()) {
        if (motionMasterInterface.Sections
          .Where(s => !s.IsConnected)
          .Any(simInterfaceSection =>
            simInterfaceSection.Fields.OfType<ISimInterfaceJointExportField>().Any(exporter => exporter.ExportJoints)
          )) {
          workPiecePositioner.Connect(motionMasterInterface);
          motionMasterComponent.Rebuild();
          return true;
        }
      }

      return false;
    }

    #region EventHandling

    /// <summary>
    /// Only a BaseAddress change triggers a write to the sim online address; other properties are
    /// ignored here.
    /// </summary>
    private void OnObjectStoreDeviceControllerPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName.Equals("BaseAddress")) {
        AdjustSceneControllerBaseAddress();
      }
    }

    /// <summary>
    /// Runs at construction and on every push to the simulation. Firmware version and supply
    /// voltage are rewritten as read-only properties, with "Not Set" when no firmware version
    /// exists. Two other properties are removed from the component. The RCS choice uses the
    /// firmware version's ToString(2) form.
    /// </summary>
    private void EnsureControllerPropertiesForSim() {
      var firmwareVersion = DeviceController.GetFirmwareVersion();
      var fwVersionString = firmwareVersion?.ToString(2);
      ISimComponent component = SimRobot.Component;
      EnsureReadonlyProperty(component, "Controller::Firmware Version",
        firmwareVersion?.ToString() ?? "Not Set");

      component.RemoveProperty("CodeGenTemplatesVersion");

      component.RemoveProperty("SupplyVoltage");
      EnsureReadonlyProperty(component, "Controller::Supply Voltage",
        $"{DeviceController.GetVoltage()}");
      AdjustRcsSettings(fwVersionString);
    }

    #endregion
  }
}
