/*
 * Converts one axis of the proto machine variant into an existing kinematic node. It fills the
 * node's KRC parameters, access rights and serialized properties, and attaches a master drive. The
 * caller assigns KinematicNode and then calls ImportMada with a context that names the axis.
 * ImportMada builds its own smaller context, sets the vendor and robot flags, applies access
 * rights and fetches the node parameters. It then imports, in order: the machine data file, brake
 * test, default load, dynamic model, motion modes, the drive, and the remaining axis properties.
 * Drive conversion is handed to a DriveProtomizer, which gets the same object store connector and
 * access rights manager.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers
{
  #region Imports

  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Google.Protobuf;

  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.MadaConfiguration.Atomizers;
  using BelneVel.MadaConfiguration.Interfaces;
  using BelneVel.MadaConfiguration.KrcTypes;
  using BelneVel.MadaConfiguration.Model;
  using Landalia.MachineConfig.Files.AxisData;

  using Axis = Landalia.MachineConfig.Model.Axis;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices.AccessRights;

  using Landalia.MachineConfig.Catalogs;
  using Landalia.MachineConfig.Model;

  #endregion

  /// <summary>
  ///   Is used to convert an axis within the proto model into a KinematicNode within a KinematicMachine.
  /// </summary>
  internal class KinematicNodeProtomizer : MadaAtomizer
  {
    /// <summary>
    /// Not read by this class; it is only handed on to the DriveProtomizer that fills the master
    /// drive.
    /// </summary>
    private readonly IFilesCatalog filesCatalog;

    /// <summary>
    /// Source of the axis looked up by number in ImportMada, and of the robot check that picks
    /// robot-only or machine-only parameters in ImportMachineDataFile.
    /// </summary>
    private readonly MachineVariant protoMachineVariant;

    /// <summary>
    ///   Constructor.
    /// </summary>
    public KinematicNodeProtomizer(
      IEnvironmentContext environmentContext,
      IParametersFactory parametersFactory,
      MachineVariant protoMachineVariant,
      IFilesCatalog filesCatalog)
      : base(environmentContext, null, null, parametersFactory)
    {
      this.protoMachineVariant = protoMachineVariant;
      this.filesCatalog = filesCatalog;
    }

    /// <summary>
    ///   The converted kinematic node of this atomizer.
    ///   Since there is no way to get in touch with the konverted KinematicNode in another way, this property must be used.
    /// </summary>
    public IKinematicNode KinematicNode { get; set; }

    /// <summary>
    ///   The method to convert an axis of the machine variant into a kinematic node.
    /// </summary>
    /// <param name="contextInfo">
    ///   An instance of contextInfo.
    ///   The following values at least are expected to be given: AxisCount, AxisNumber and AxisIndex
    /// </param>
    public override void ImportMada(ContextInfo contextInfo)
    {
      // A fresh context that goes only to the drive conversion, so the caller's context is never
      // changed. It gets KinematicType, AxisCount, MachineVendor when present, AxisNumber,
      // AxisIndex and DriveIndex here, and CreateDrives adds DriveId when a master drive exists.
      ContextInfo mergedContextInfo = new ContextInfo();

      KinematicTypeEnum kinematicType = contextInfo.GetKinematicType();
      int axisCount = contextInfo.Get<int>("AxisCount");

      mergedContextInfo.Add("KinematicType", kinematicType);
      mergedContextInfo.Add("AxisCount", axisCount);

      // This flag comes from the context's kinematic type, while ImportMachineDataFile asks
      // protoMachineVariant.IsRobot() for its robot branch, so the two are decided from separate
      // sources.
      IsRobot = kinematicType == KinematicTypeEnum.Robot;

      if (contextInfo.Contains("MachineVendor"))
      {
        mergedContextInfo.Add("MachineVendor", contextInfo.Get<string>("MachineVendor"));
        // This is a case-insensitive substring test, so a vendor such as "landalia-x" becomes
        // "LANDALIA-X" and yields true.
        IsLandalia = contextInfo.Get<string>("MachineVendor").ToUpperInvariant().Contains("LANDALIA");
      }
      else
      {
        // With no vendor in the context, the non-Landalia access rights and grouping are used.
        IsLandalia = false;
      }

      // Uses KinematicNode and IsLandalia, so KinematicNode must be assigned before ImportMada and
      // the vendor check above must run first.
      SetAccessRightsForThisKinematicNode();

      // The parameters are looked up for the node already assigned to KinematicNode, so everything
      // below writes into that node's parameter set.
      var nodeParameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(this.KinematicNode, EnvironmentContext);

      // The conversion stops here before any parameter value is written, although access rights
      // have already been applied to the node.
      if (nodeParameters == null)
      {
        throw new ArgumentException("The atomizer expects parameters of type IKinematicNodeParametersKrc!");
      }

      var axisNumber = contextInfo.Get<int>("AxisNumber");
      var axisIndex = contextInfo.Get<int>("AxisIndex");

      mergedContextInfo.Add("AxisNumber", axisNumber);
      mergedContextInfo.Add("AxisIndex", axisIndex);

      // The axis is matched by its Number, not by AxisIndex. If no axis has that number, First
      // throws InvalidOperationException.
      Axis protoAxis = protoMachineVariant.Axes.First(x => x.Number == axisNumber);

      // The machine data file import runs first because it may return early, and that also skips
      // home positions and workspace ranges. The imports after it run in any case.
      this.ImportMachineDataFile(nodeParameters, axisCount, axisIndex, protoAxis);
      this.ImportBrakeTestSettings(nodeParameters, protoAxis);
      this.ImportDefaultLoadData(protoAxis);
      this.ImportDynamicModelData(nodeParameters, protoAxis);

      var motionModes = protoAxis.MotionModes;
      if (motionModes != null)
      {
        // Motion modes are stored as the protobuf message's bytes in Base64 under a fixed property
        // path. The same encoding is used for DefaultLoadData, so a reader must parse them back
        // with the matching message type.
        KinematicNode.PropertiesRoot.CreateProperty("Mada\\Model\\MotionModes", motionModes.ToByteString().ToBase64());
      }

      // Decoupling is always set to false for converted axes, whatever the proto axis contains.
      nodeParameters.DecouplingPossible.SetValueIfHasValue(EnvironmentContext, false);

      // Only the master drive is created, so its index in the merged context is fixed at 1.
      mergedContextInfo.Add("DriveIndex", 1);

      // The axis number serves as the drive id. It becomes the DriveId context entry and the
      // fallback part of the drive name.
      CreateDrives(protoAxis, axisNumber, mergedContextInfo);

      // These are written after the drive exists. ModelControlled was already written in the
      // machine branch of ImportMachineDataFile, and here it is written again for every axis type.
      // protoAxis.Properties must be non-null from here on.
      nodeParameters.PositionTrackerRequired.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.PositionTrackerRequired);
      nodeParameters.ForwardMastering.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.ForwardMastering);
      nodeParameters.DriveSide.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.DriveSide);
      nodeParameters.VelocityEcoReduction.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.VelocityReductionEcoMode);
      nodeParameters.AccelerationEcoReduction.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.AccelerationReductionEcoMode);
      nodeParameters.ModelControlled.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.ModelControlled);
      nodeParameters.SensorSimulation.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.SensorSimulation);

      if (protoAxis.Properties.EncoderData != null)
      {
        // Missing nullable fields fall back to their type's default, so an absent Available gives
        // false and an absent Offset gives zero. RatioMotorEncoder is copied as it stands.
        EncoderData encoderData = new EncoderData
        {
          Available = protoAxis.Properties.EncoderData.Available ?? default,
          Offset = protoAxis.Properties.EncoderData.Offset ?? default,
          RatioMotorEncoder = protoAxis.Properties.EncoderData.RatioMotorEncoder,
          IsLinear = protoAxis.Properties.EncoderData.IsLinear.GetValueOrDefault()
        };

        nodeParameters.EncoderData.SetValueIfHasValue(EnvironmentContext, encoderData);
      }
    }

    /// <summary>
    /// Creates the node's master drive and fills it through a DriveProtomizer. Without a
    /// MasterDrive on the axis it returns at once, so the node gets no drive and the context gets
    /// no DriveId.
    /// </summary>
    private void CreateDrives(Axis protoAxis, int driveId, ContextInfo info)
    {
      Drive protoDrive = protoAxis.MasterDrive;
      if (protoDrive == null)
      {
        return;
      }

      // The leading number is always 1. With MotorId "M42" the name is "Drive 1 - M42". If
      // MotorServoData or MotorId is null and driveId is 3, it is "Drive 1 - 3".
      string name = string.Format("Drive {0} - {1}", 1, protoDrive.MotorServoData?.MotorId ?? driveId.ToString());
      info.Add("DriveId", driveId);

      // The drive object is created and attached to the node before the protomizer fills it, so
      // the protomizer works on an object the node already references.
      var drive = ObjectStoreConnector.Create<IDrive>(name);
      drive.DisplayName = name;

      KinematicNode.MasterDrive = drive;

      // The connector and access rights manager are shared, so the drive is created in the same
      // store under the same rights handling as the node.
      DriveProtomizer protomizer = new DriveProtomizer(EnvironmentContext, ParametersFactory, protoAxis.MasterDrive, filesCatalog)
      {
        ObjectStoreConnector = ObjectStoreConnector,
        AccessRightsManager = AccessRightsManager,
        Drive = drive
      };

      protomizer.ImportMada(info);
    }

    private void ImportBrakeTestSettings(IKinematicNodeParametersKrc parameters, Axis protoAxis)
    {
      // A missing BrakeTest gives each value its type's default, and those defaults are still
      // written below.
      var brakeTestActivated = protoAxis.BrakeTest?.Activated ?? default;
      var brakeTestAxisVel = protoAxis.BrakeTest?.AxisVel ?? default;
      var brakeTestTravAngle = protoAxis.BrakeTest?.TravAngle ?? default;

      // BrakeTestSafetyFactor is defined per KinematicMachine instead of KinematicNode
      if (this.KinematicNode.KinematicMachine != null && protoAxis.Number == 1 && protoAxis.BrakeTest?.SafetyFactor != null)
      {
        // The safety factor is written only once per machine: from axis number 1, only when the
        // node is attached to a KinematicMachine and a factor is present. It is formatted with the
        // invariant culture, so 1.5 becomes "1.5" under any locale.
        var value = protoAxis.BrakeTest.SafetyFactor.Value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
        this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(this.KinematicNode.KinematicMachine, EnvironmentContext).BrakeTestMaxSafetyFactor.SetValueIfHasValue(EnvironmentContext, value);
      }

      parameters.BrakeTestAxisVel.SetValueIfHasValue(EnvironmentContext, brakeTestAxisVel);
      parameters.BrakeTestTravAngle.SetValueIfHasValue(EnvironmentContext, brakeTestTravAngle);
      parameters.BrakeTestActivated.SetValueIfHasValue(EnvironmentContext, brakeTestActivated);
    }

    private void ImportDefaultLoadData(Axis protoAxis)
    {
      // An axis with no Properties or no DefaultLoadData leaves the node without this property.
      LoadData protoLoadData = protoAxis.Properties?.DefaultLoadData;
      if (protoLoadData != null)
      {
        // There is no domain element for this, so darn the properties are used.
        KinematicNode.PropertiesRoot.CreateProperty("Mada\\Model\\DefaultLoadData", protoLoadData.ToByteString().ToBase64());
      }
    }

    /// <summary>
    /// An axis without DynamicData leaves DynamicModelData untouched.
    /// </summary>
    private void ImportDynamicModelData(IKinematicNodeParametersKrc nodeParameters, Axis protoAxis)
    {
      if (protoAxis.DynamicData == null)
      {
        return;
      }

      // Convert to persistent xml string
      AxisElement axisElement = protoAxis.DynamicData.ToAxisElement(protoAxis.Number);
      // The dynamic data is converted into an axis element tagged with the axis number, and its
      // string form is stored as the parameter value.
      nodeParameters.DynamicModelData.SetValueIfHasValue(EnvironmentContext, axisElement.ToString());
    }

    private void ImportMachineDataFile(IKinematicNodeParametersKrc kinematicNodeParametersKrc, int axisCount, int axisIndex, Axis protoAxis)
    {
      // Skips the whole machine data import, including home positions and workspace ranges, when
      // an interpolator value other than "KRC" already exists and the EMI interface is off. If no
      // interpolator exists yet, the import always runs and sets it to "KRC".
      if (kinematicNodeParametersKrc.Interpolator.Exists
          && kinematicNodeParametersKrc.Interpolator.Value != "KRC"
          && kinematicNodeParametersKrc.EmiInterfaceEnabled.Value == false)
      {
        return;
      }

      // Interpolator
      kinematicNodeParametersKrc.Interpolator.SetValueIfHasValue(EnvironmentContext, "KRC");

      // Tool axis is the last one
      bool isToolAxis = axisIndex == axisCount - 1;

      // protoAxis.Properties is dereferenced directly here and below, so an axis reaching this
      // point must have Properties set.
      kinematicNodeParametersKrc.AxisType.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.AxisType.ToAtomsAxisType());
      kinematicNodeParametersKrc.AdjustmentVelocity.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MasteringVelocity);
      kinematicNodeParametersKrc.MaximumAdjustmentDistance.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MaximumMasteringDistance);
      kinematicNodeParametersKrc.StandstillVelocityTolerance.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.StandstillVelocityTolerance);
      kinematicNodeParametersKrc.PositioningTime.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.PositioningTime);
      kinematicNodeParametersKrc.VelocityCpInT1.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.VelocityCpInT1);
      kinematicNodeParametersKrc.VelMotMon.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.VelMotMon);
      kinematicNodeParametersKrc.RotationSpeedLimit.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.RotationSpeedLimit);
      kinematicNodeParametersKrc.JerkMa.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MaximumJerk);
      kinematicNodeParametersKrc.StepDistance.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.StepDistance);
      kinematicNodeParametersKrc.AxisJerk.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.AxisJerk);
      kinematicNodeParametersKrc.MotorAxisGearRatio.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MotorAxisGearRatio.ToAtomsFraction());
      kinematicNodeParametersKrc.RedAccAxc.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.RedAccAxc);
      kinematicNodeParametersKrc.RedAccEmx.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.RedAccEmx);
      kinematicNodeParametersKrc.ReducedAccelerationOverride.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.ReducedAccelerationOverride);
      kinematicNodeParametersKrc.RedVelAxc.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.RedVelAxc);
      kinematicNodeParametersKrc.ApoDistancePtp.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.ApoDistancePtp);
      kinematicNodeParametersKrc.PositioningWindow.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.PositioningWindow);
      kinematicNodeParametersKrc.NominalVelocity.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.NominalVelocity);
      kinematicNodeParametersKrc.Mames.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.Mames);
      kinematicNodeParametersKrc.SoftwareBoundLower.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.SoftwareBounds?.Lower);
      kinematicNodeParametersKrc.SoftwareBoundUpper.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.SoftwareBounds?.Upper);
      kinematicNodeParametersKrc.RotationLimitLower.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.RotationLimit?.Lower);
      kinematicNodeParametersKrc.RotationLimitUpper.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.RotationLimit?.Upper);
      kinematicNodeParametersKrc.AxisDirection.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.AxisDirection.ToAtomsAxisDirection());
      kinematicNodeParametersKrc.MasteringDirection.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MasteringDirection.ToAtomsCalibrationDirection());

      // The metadata tags are added whether or not a value was set above, and they only sort
      // parameters into named groups or pick a view model type.
      kinematicNodeParametersKrc.Interpolator.AddMetaData("ViewModelType", "InterpolatorParameterViewModel");
      kinematicNodeParametersKrc.MotorAxisGearRatio.AddMetaData("Group", "AxisParameters");
      kinematicNodeParametersKrc.SoftwareBoundLower.AddMetaData("Group", "AxisParameters");
      kinematicNodeParametersKrc.SoftwareBoundUpper.AddMetaData("Group", "AxisParameters");
      kinematicNodeParametersKrc.RedAccEmx.AddMetaData("Group", "AccelerationParameters");
      kinematicNodeParametersKrc.RedAccAxc.AddMetaData("Group", "AccelerationParameters");
      kinematicNodeParametersKrc.ReducedAccelerationOverride.AddMetaData("Group", "AccelerationParameters");
      kinematicNodeParametersKrc.Mames.AddMetaData("Group", "AxisParameters");
      kinematicNodeParametersKrc.AxisDirection.AddMetaData("Group", "AxisParameters");

      kinematicNodeParametersKrc.MaximumSpeedFactor.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MaximumSpeedFactor);

      // The tool axis is the one whose zero-based index is the last: with AxisCount 6, only
      // AxisIndex 5 qualifies. Only on a Landalia tool axis is AxisType put in the AxisParameters
      // group.
      if (this.IsLandalia && isToolAxis)
      {
        kinematicNodeParametersKrc.AxisType.AddMetaData("Group", "AxisParameters");
      }

      // The variant, not the context's kinematic type, decides which branch runs.
      if (this.protoMachineVariant.IsRobot())
      {
        // Robot specific parameters
        kinematicNodeParametersKrc.InterpolatorSimulation.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.InterpolatorSimulation);
        kinematicNodeParametersKrc.JoggingPossible.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.JoggingPossible);
        kinematicNodeParametersKrc.EmergencyStopGearTorque.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.EmergencyStopGearTorque);
        kinematicNodeParametersKrc.MasteringSequence.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MasteringSequence);
      }
      else
      {
        // Machine specific parameters
        kinematicNodeParametersKrc.MoveAsynchronously.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.MoveAsynchronously);
        kinematicNodeParametersKrc.AsyncT1Fast.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.AsyncT1Fast);
        kinematicNodeParametersKrc.ModelControlled.SetValueIfHasValue(EnvironmentContext, protoAxis.Properties.ModelControlled);
      }

      // Set the HomePositions of the axis.
      this.SetHomePositions(kinematicNodeParametersKrc, protoAxis.HomePositions);

      // Set the WorkspaceRanges of the axis.
      this.SetWorkspaceRanges(kinematicNodeParametersKrc, protoAxis.WorkspaceRanges);
    }

    /// <summary>
    /// Grants per-tool rights on the node and on its properties root, so IsLandalia must be set
    /// first. The node's own rights are the same in both branches. The branches differ only for the
    /// properties root of WorkVisual and CatalogEditor: Execute and None for Landalia, None and
    /// ReadWrite otherwise.
    /// </summary>
    private void SetAccessRightsForThisKinematicNode()
    {
      if (this.IsLandalia)
      {
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, BelneVel.AtomsServices.AccessRights.KnownTools.SmartHMI, AccessRights.ReadWriteExecute, AccessRights.Read);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, BelneVel.AtomsServices.AccessRights.KnownTools.WorkVisual, AccessRights.ReadWriteExecute, AccessRights.Read);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, BelneVel.AtomsServices.AccessRights.KnownTools.CatalogEditor, AccessRights.ReadWriteExecute, AccessRights.Execute);

        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, BelneVel.AtomsServices.AccessRights.KnownTools.SmartHMI, AccessRights.Execute, AccessRights.None);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, BelneVel.AtomsServices.AccessRights.KnownTools.WorkVisual, AccessRights.Execute, AccessRights.None);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, BelneVel.AtomsServices.AccessRights.KnownTools.CatalogEditor, AccessRights.Execute, AccessRights.None);
      }
      else
      {
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, BelneVel.AtomsServices.AccessRights.KnownTools.SmartHMI, AccessRights.ReadWriteExecute, AccessRights.Read);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, BelneVel.AtomsServices.AccessRights.KnownTools.WorkVisual, AccessRights.ReadWriteExecute, AccessRights.Read);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, BelneVel.AtomsServices.AccessRights.KnownTools.CatalogEditor, AccessRights.ReadWriteExecute, AccessRights.Execute);

        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, BelneVel.AtomsServices.AccessRights.KnownTools.SmartHMI, AccessRights.Execute, AccessRights.None);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, BelneVel.AtomsServices.AccessRights.KnownTools.WorkVisual, AccessRights.None, AccessRights.ReadWrite);
        this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, BelneVel.AtomsServices.AccessRights.KnownTools.CatalogEditor, AccessRights.None, AccessRights.ReadWrite);
      }
    }

    private void SetHomePositions(IKinematicNodeParametersKrc kinematicNodeParametersKrc, Google.Protobuf.Collections.RepeatedField<Landalia.MachineConfig.Model.AxisHomePosition> protoHomePositions)
    {
      // Exactly six home positions are added on every call. protoHomePositions must hold at least
      // six entries or its indexer throws, and entries past the sixth are ignored.
      for (int index = 0; index < 6; index++)
      {
        IAxisHomePosition destHomePosition = kinematicNodeParametersKrc.HomePositions.AddNew();
        // The rights on the home position list node are applied again in every pass.
        this.AccessRightsManager.SetAccessRightsForTools(kinematicNodeParametersKrc.HomePositions.GetListNode(), WovAndCatalogEditorWriteAccess);

        // The null check comes after the rights call, so an exception here leaves earlier
        // positions added and rights already applied.
        if (destHomePosition == null)
        {
          throw new InvalidOperationException(string.Format(
            "The expected home position {0} of KinematicNode {1} could not be found",
            index,
            kinematicNodeParametersKrc));
        }

        destHomePosition.Position.SetValueIfHasValue(EnvironmentContext, protoHomePositions[index].Position);
        destHomePosition.Tolerance.SetValueIfHasValue(EnvironmentContext, protoHomePositions[index].Tolerance);
      }
    }

    private void SetWorkspaceRanges(IKinematicNodeParametersKrc kinematicNodeParametersKrc, Google.Protobuf.Collections.RepeatedField<Landalia.MachineConfig.Model.AxisWorkspaceRange> axisParametersWorkspaceRanges)
    {
      // Workspaces are numbered from 1 by their position in the proto list. If the third entry (i
      // = 2) has Positive 0.5, it fills or creates "Workspace3" with WorkspaceNumber 3.
      for (int i = 0; i < axisParametersWorkspaceRanges.Count; i++)
      {
        // Copy only WorkspaceRange if it actually contains some valuable data
        // To save space.
        double positive = axisParametersWorkspaceRanges[i].Positive.GetValueOrDefault();
        double negative = axisParametersWorkspaceRanges[i].Negative.GetValueOrDefault();

        // Missing bounds count as zero. A range whose bounds are both within 1e-8 of zero is
        // skipped, so an existing workspace with that number keeps its old values and none is
        // created.
        if (Math.Abs(positive) > 0.00000001 || Math.Abs(negative) > 0.00000001)
        {
          var workspaceNumber = i + 1;

          // An existing workspace with a matching number is reused, which keeps a second import
          // from adding a duplicate.
          var workspace =
              kinematicNodeParametersKrc.WorkspaceRanges.FirstOrDefault(
                w => w.WorkspaceNumber.Exists && w.WorkspaceNumber.Value == workspaceNumber);

          if (workspace == null)
          {
            workspace = kinematicNodeParametersKrc.WorkspaceRanges.AddNew("Workspace" + workspaceNumber);
          }

          // Both bounds are always overwritten together, so a bound missing from the proto range
          // is written as zero.
          workspace.Positive.Value = positive;
          workspace.Negative.Value = negative;
          workspace.WorkspaceNumber.Value = workspaceNumber;
        }
      }
    }
  }
}
