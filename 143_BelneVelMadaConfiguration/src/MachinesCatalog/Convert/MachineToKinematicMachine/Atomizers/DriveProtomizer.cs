/*
 * Transfers one drive from the machine catalog into the kinematic machine object model: it creates
 * the drive's motor, servo and slave drive objects and fills its KRC drive parameters. ImportMada
 * is the entry point. It derives vendor and kinematic flags from the incoming context, sets the
 * tool access rights, imports the real drive, then imports each slave drive through a nested
 * instance of this same class. The catalog record given to the constructor is only read, while the
 * target Drive must be assigned by the caller before ImportMada runs. Motor and servo details go
 * to separate protomizers that share this instance's object store connector, access rights manager
 * and files catalog.
 */
using System;
using System.Linq;
using System.Text;
using Syritia.ObjectStore.DomainObjects;
using Google.Protobuf;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using DriveSimulationMode = BelneVel.Atoms.KinematicMachine.DriveSimulationMode;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers;

/// <summary>
/// Each instance handles one catalog drive and its target object; each slave drive gets its own
/// instance, which recomputes flags such as IsLandalia from the context passed down.
/// </summary>
internal class DriveProtomizer : MadaAtomizer
{
    private readonly IFilesCatalog filesCatalog;
    /// <summary>
    /// Source record for this drive; its filters, additional functions, properties, control
    /// parameters and slave drives are read throughout the import.
    /// </summary>
    private readonly Drive protoDrive;

    public DriveProtomizer(IEnvironmentContext environmentContext, IParametersFactory parametersFactory,
        Drive protoDrive, IFilesCatalog filesCatalog)
        : base(environmentContext, null, null, parametersFactory: parametersFactory)
    {
        this.protoDrive = protoDrive;
        // The files catalog turns catalog file ids into text and is passed unchanged to the motor,
        // servo and slave importers.
        this.filesCatalog = filesCatalog;
    }


    /// <summary>
    /// Target object that receives the imported data. It has to be set before ImportMada, because
    /// the vendor fallback, SetAccessRights and ImportRealDrive all read it; ImportRealSlaveDrive
    /// sets it in an object initializer.
    /// </summary>
    public IDrive Drive { get; set; }

    public override void ImportMada(ContextInfo contextInfo)
    {
        // A fresh context is built, so only the keys copied below are forwarded to the motor,
        // servo and slave importers; any other key in the caller's context is dropped.
        ContextInfo newContext = new ContextInfo();

        if (contextInfo.Contains("KinematicType"))
        {
            newContext.Add("KinematicType", contextInfo.Get<KinematicTypeEnum>("KinematicType"));
            // IsRobot becomes true only for a Serial kinematic type; a missing key counts as not a
            // robot.
            IsRobot = contextInfo.Get<KinematicTypeEnum>("KinematicType") == KinematicTypeEnum.Serial;
        }
        else
        {
            IsRobot = false;
        }

        if (contextInfo.Contains("MachineVendor"))
        {
            newContext.Add("MachineVendor", contextInfo.Get<string>("MachineVendor"));
            // Matches the vendor case-insensitively anywhere in the string, while the fallback
            // below uses a case-sensitive Contains on LandaliaVendorString.
            IsLandalia = contextInfo.Get<string>("MachineVendor").ToUpperInvariant().Contains("LANDALIA");
        }
        else
        {
            IsLandalia = false;

            // Try to determine the vendor from the drive
            // if there is no information on this from outside
            if (!string.IsNullOrEmpty(Drive.Vendor))
            {
                // The drive's own vendor is forwarded in the new context, so the nested importers
                // see a vendor even when the caller supplied none.
                newContext.Add("MachineVendor", Drive.Vendor);
                if (Drive.Vendor.Contains(LandaliaVendorString))
                {
                    IsLandalia = true;
                }
            }
        }

        if (contextInfo.Contains("AxisCount"))
        {
            // Only AxisCount is checked; AxisNumber and AxisIndex are copied under the same check,
            // so a caller that supplies AxisCount is expected to supply both of them too.
            newContext.Add("AxisCount", contextInfo.Get<int>("AxisCount"));
            newContext.Add("AxisNumber", contextInfo.Get<int>("AxisNumber"));
            newContext.Add("AxisIndex", contextInfo.Get<int>("AxisIndex"));
        }

        // Access rights depend on IsLandalia, so this must run after the vendor is known. The real
        // drive is imported before the slaves so that Drive is fully set up when slave objects are
        // added under it.
        SetAccessRights();
        ImportRealDrive(newContext);
        // One context object is reused for all slaves, and its DriveIndex entry is overwritten for
        // each slave: with two slaves, the first pass adds DriveIndex 0 and the second replaces it
        // with 1. The real drive above is imported before any DriveIndex exists in the context.
        foreach (Drive slaveDrive in protoDrive.SlaveDrives)
        {
            // IndexOf gives the zero-based position in the slave list, which ImportRealSlaveDrive
            // turns into the one-based names Slave1, Slave2 and so on.
            var newDriveIndex = protoDrive.SlaveDrives.IndexOf(slaveDrive);
            if (newContext.Contains("DriveIndex"))
            {
                newContext["DriveIndex"] = newDriveIndex;
            }
            else
            {
                newContext.Add("DriveIndex", newDriveIndex);
            }

            ImportRealSlaveDrive(slaveDrive, newDriveIndex, newContext);
        }
    }

    /// <summary>
    /// Returns the smallest brake MaximalEnergy among the group's files that carry motor data,
    /// folding from null so the first value seeds the minimum. For energies 120, 80 and 95, the
    /// running value goes null, 120, 80, 80, and 80 is returned. Files without a motor are skipped;
    /// if none remain, or the file list is empty, the result stays null and InvalidDataException is
    /// thrown.
    /// </summary>
    internal static double GetMinimalEnergyFromMotorExpressions(MotorServoFileGroup group)
    {
        if (group == null)
        {
            throw new ArgumentNullException(nameof(group));
        }

        if (group.Files == null)
        {
            throw new ArgumentException("group.Files must not be null.");
        }

        double? minimalEnergy = group.Files
            .Select(file => file.Motor)
            .Where(motor => motor != null)
            .Select(motor => motor.BrakeData)
            .Aggregate<IMotorBrakeDataElement, double?>(null, (current, brakeData) =>
                current.HasValue ? Math.Min(current.Value, brakeData.MaximalEnergy) : brakeData.MaximalEnergy);

        if (!minimalEnergy.HasValue)
        {
            throw new System.IO.InvalidDataException("No data for minimal energy found in motor expressions.");
        }

        return minimalEnergy.Value;
    }

    /// <summary>
    /// Reuses the global control parameter with this name or adds a new one. All seven fields are
    /// then written unconditionally with SetValue, unlike the SetValueIfHasValue calls used for
    /// ordinary control parameters.
    /// </summary>
    private static void AddGlobalControlParameter(IDriveParametersKrc driveParameters, string name, string value,
        uint index,
        string type, string access, string evalBoundary, string minValue, string maxValue)
    {
        var parameter = driveParameters.GlobalControlParameters[name] ?? driveParameters.GlobalControlParameters.AddNew(name);
        parameter.Index.SetValue(EnvironmentContext, index);
        parameter.Type.SetValue(EnvironmentContext, type);
        parameter.Value.SetValue(EnvironmentContext, value);
        parameter.Access.SetValue(EnvironmentContext, access);
        parameter.EvalBoundary.SetValue(EnvironmentContext, evalBoundary);
        parameter.MinValue.SetValue(EnvironmentContext, minValue);
        parameter.MaxValue.SetValue(EnvironmentContext, maxValue);
    }

    /// <summary>
    /// Case-insensitive prefix test on the bare file name, so both Ctrl_MDL_Axis.xml and
    /// ctrl_mdl_axis.xml match; matching files are left out of the additional function files.
    /// </summary>
    private static bool IsModelBasedControllerFunctionFile(string fileName)
    {
        return fileName.StartsWith("Ctrl_MDL_", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    ///     Adds empty <see cref="IFilter"/> objects to pre- and/or postfilter node list
    ///     if they are missing at all.
    /// </summary>
    /// <param name="driveParameters">Drive with missing element.</param>
    private void AddEmptyPreAndPostFilters(IDriveParametersKrc driveParameters)
    {
        driveParameters.Prefilters.EnsureNode();
        driveParameters.Postfilters.EnsureNode();

        // Read-only access for the tools is applied only when the vendor is not Landalia; the
        // filter list nodes are created above, so they exist even when the catalog has no filters.
        AccessRightsManager.SetAccessRightsForTools(driveParameters.Prefilters.GetListNode(),
            ConditionedAccessList(WovReadAccessAndNotRestorable, !IsLandalia));
        AccessRightsManager.SetAccessRightsForTools(driveParameters.Postfilters.GetListNode(),
            ConditionedAccessList(WovReadAccessAndNotRestorable, !IsLandalia));
    }

    /// <summary>
    /// Rebuilds the additional function file list from scratch, clearing it first so entries
    /// dropped from the catalog disappear and repeated imports add no duplicates. Each entry is
    /// keyed by the bare file name, while Name keeps the full catalog name. For example,
    /// Funcs/Filter.src is added under Filter.src, but Funcs/Ctrl_MDL_A1.xml is skipped by the
    /// model-based controller prefix check.
    /// </summary>
    private void AddForcedAdditionalFunctionFiles(IDriveParametersKrc driveParameters)
    {
        var additionalFunctionFiles = driveParameters.AdditionalFunctionFiles;
        additionalFunctionFiles.Clear();
        foreach (DriveAdditionalFunction additionalFunctions in protoDrive.AdditionalFunctions)
        {
            string fullFunctionFileName = System.IO.Path.GetFileName(additionalFunctions.File.Name);
            if (IsModelBasedControllerFunctionFile(fullFunctionFileName) == false)
            {
                var newFunction = additionalFunctionFiles.AddNew(fullFunctionFileName);
                newFunction.Name.Value = additionalFunctions.File.Name;
                // An unset IsActive becomes the default value of its type rather than leaving the
                // parameter without a value.
                newFunction.IsActive.Value = additionalFunctions.IsActive.GetValueOrDefault();

                // get additional Function File Content from Catalog
                newFunction.Content.Value =
                    filesCatalog.GetCatalogFileContent(additionalFunctions.File.Id, Encoding.UTF8);
            }
        }
    }

    /// <summary>
    /// Synchronises the existing pre- and postfilter lists with the catalog. Duplicates are
    /// removed, filters with missing ids are appended, and filters whose id the catalog no longer
    /// names are deleted, while existing matches keep their position and values. For existing
    /// prefilters A, B, A and catalog prefilters B, C: deduplication leaves B, A, appending gives
    /// B, A, C, and pruning leaves B, C. Filters without an Id are never removed.
    /// </summary>
    private void AddPreAndPostFilters(IDriveParametersKrc driveParameters)
    {
        AddEmptyPreAndPostFilters(driveParameters);

        EnsureNoDuplicates(driveParameters.Prefilters);

        var preFilterIds = new System.Collections.Generic.HashSet<string>();
        // When the catalog has no filters at all, the id sets stay empty and the pruning loops
        // remove every existing filter that has an Id.
        if (protoDrive.Filters is not null)
        {
            foreach (DriveFilter preFilterElement in protoDrive.Filters.Pre)
            {
                if (!preFilterIds.Contains(preFilterElement.Id))
                {
                    preFilterIds.Add(preFilterElement.Id);
                }

                // The id match is an ordinal, case-sensitive string comparison; a filter that
                // already exists keeps its current ConfigFileName.
                if (!driveParameters.Prefilters.Any(p => p.Id.Exists && p.Id.Value.Equals(preFilterElement.Id)))
                {
                    var preFilter = driveParameters.Prefilters.AddNew();
                    preFilter.Id.SetValueIfHasValue(EnvironmentContext, preFilterElement.Id);

                    if (preFilterElement.ConfigFileName != null)
                    {
                        preFilter.ConfigFileName.SetValue(EnvironmentContext, preFilterElement.ConfigFileName);
                    }
                }
            }
        }

        // Iterating backwards lets Remove delete entries without shifting the indices still to be
        // visited.
        for (int i = driveParameters.Prefilters.Count - 1; i >= 0; i--)
        {
            var preFilter = driveParameters.Prefilters[i];
            if (preFilter.Id.Exists && !preFilterIds.Contains(preFilter.Id.Value))
            {
                driveParameters.Prefilters.Remove(preFilter);
            }
        }

        EnsureNoDuplicates(driveParameters.Postfilters);

        var postFilterIds = new System.Collections.Generic.HashSet<string>();
        if (protoDrive.Filters is not null)
        {
            foreach (DriveFilter postFilterElement in protoDrive.Filters?.Post)
            {
                if (!postFilterIds.Contains(postFilterElement.Id))
                {
                    postFilterIds.Add(postFilterElement.Id);
                }

                if (!driveParameters.Postfilters.Any(p => p.Id.Exists && p.Id.Value.Equals(postFilterElement.Id)))
                {
                    var postFilter = driveParameters.Postfilters.AddNew();
                    postFilter.Id.SetValueIfHasValue(EnvironmentContext, postFilterElement.Id);
                    if (postFilterElement.ConfigFileName != null)
                    {
                        postFilter.ConfigFileName.SetValue(EnvironmentContext, postFilterElement.ConfigFileName);
                    }
                }
            }
        }

        for (int i = driveParameters.Postfilters.Count - 1; i >= 0; i--)
        {
            var postFilter = driveParameters.Postfilters[i];
            if (postFilter.Id.Exists && !postFilterIds.Contains(postFilter.Id.Value))
            {
                driveParameters.Postfilters.Remove(postFilter);
            }
        }
    }

    /// <summary>
    /// Removes repeated filter ids, scanning from the end so the last occurrence of each id is kept
    /// and earlier copies are deleted: for ids A, B, A, the entry at index 0 is removed, leaving B,
    /// A. Filters without an Id are skipped, so they are never treated as duplicates.
    /// </summary>
    private void EnsureNoDuplicates(IPropertiesNodeList<IFilter> filters)
    {
        System.Collections.Generic.IList<string> preFilterIds = new System.Collections.Generic.List<string>();
        for (int i = filters.Count - 1; i >= 0; i--)
        {
            var preFilter = filters[i];
            if (preFilter.Id.Exists)
            {
                string id = preFilter.Id.Value;
                if (preFilterIds.Contains(id))
                {
                    filters.Remove(preFilter);
                }
                else
                {
                    preFilterIds.Add(id);
                }
            }
        }
    }

    /// <summary>
    /// Fills the target drive from the catalog record in a fixed order. That order is motor and
    /// servo objects, current, filters and function files, the motor and servo protomizers, drive
    /// properties, control parameters, EKO data and finally the optional additional brake. Missing
    /// motor/servo data stops the import with FileFormatException before any value is set.
    /// </summary>
    private void ImportRealDrive(ContextInfo contextInfo)
    {
        if (Drive == null)
        {
            throw new InvalidOperationException("The atomizer expects a drive but is null!");
        }

        var driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(Drive, EnvironmentContext);
        if (protoDrive.MotorServoData == null)
        {
            throw new System.IO.FileFormatException("Motor/Servo data is not found.");
        }

        MotorServoData motorServoData = protoDrive.MotorServoData;
        // The motor id serves as both object key and display name for the motor and for the servo,
        // so the two objects carry the same name.
        var motor = ObjectStoreConnector.Create<IMotor>(motorServoData.MotorId);
        motor.DisplayName = motorServoData.MotorId;

        var servo = ObjectStoreConnector.Create<IServo>(motorServoData.MotorId);
        servo.DisplayName = motorServoData.MotorId;

        Drive.Motor = motor;
        Drive.Servo = servo;

        driveParameters.CurrentToUse.SetValueIfHasValue(EnvironmentContext, motorServoData.Current);

        AddPreAndPostFilters(driveParameters);
        AddForcedAdditionalFunctionFiles(driveParameters);

        // The nested protomizers get the same connector and access rights manager, and the objects
        // just assigned to Drive, so their imports land on this drive's motor and servo.
        var motorProtomizer = new MotorProtomizer(EnvironmentContext, ParametersFactory, protoDrive, filesCatalog)
        {
            AccessRightsManager = AccessRightsManager,
            ObjectStoreConnector = ObjectStoreConnector,
            Motor = Drive.Motor
        };

        motorProtomizer.ImportMada(contextInfo);

        var servoProtomizer = new ServoProtomizer(EnvironmentContext, ParametersFactory, protoDrive, filesCatalog)
        {
            AccessRightsManager = AccessRightsManager,
            ObjectStoreConnector = ObjectStoreConnector,
            Servo = Drive.Servo
        };

        servoProtomizer.ImportMada(contextInfo);

        // From here on protoDrive.Properties is dereferenced directly, so a catalog drive reaching
        // this point must carry properties.
        driveParameters.Type.SetValueIfHasValue(
            EnvironmentContext,
            protoDrive.Properties.Type.ToAtomsAxisTypeExecution());
        
        driveParameters.MessageDisable.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.MessageDisable);
        driveParameters.MotionDriverSimulation.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.MotionDriverSimulation.ToAtomsMotionDriverSimulation());
        driveParameters.ExtTorqueOfInertia.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.ExtTorqueOfInertia);
        driveParameters.MaximalEnergy.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.MaximalEnergy);
        driveParameters.RampUpTimeUnderLoad.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.RampUpTimeUnderLoad);
        driveParameters.RampStopTime.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.RampStopTime);
        driveParameters.RampStopTimeWithBrake.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.RampStopTimeWithBrake);
        driveParameters.SwbTrqFactor.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.SwbTrqFactor);
        driveParameters.ContinuousCurrent.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.ContinuousCurrent);
        driveParameters.ContinuousCurrentTime.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.ContinuousCurrentTime);
        driveParameters.KtCharacteristic.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.KtCharacteristic);

        driveParameters.DelayActValue.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.DelayActValue);
        driveParameters.DelayCmdValue.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.DelayCmdValue);
        driveParameters.InversionPosition.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.InversionPosition);
        driveParameters.InversionTorque.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.InversionTorque);
        driveParameters.InversionVelocity.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.InversionVelocity);
        driveParameters.MasteringChannelName.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.MasteringChannelName);
        driveParameters.MasteringType.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.MasteringType);
        driveParameters.MonitoringPositionLag.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.MonitoringPositionLag);
        driveParameters.MonitoringPositionLagSoft.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.MonitoringPositionLagSoft);
        driveParameters.MonitoringSpeed.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.MonitoringSpeed);
        driveParameters.MonitoringSpeedLag.SetValueIfHasValue(EnvironmentContext,
            protoDrive.Properties.MonitoringSpeedLag);
        driveParameters.LimitCurrent.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.LimitCurrent);
        driveParameters.LimitSpeed.SetValueIfHasValue(EnvironmentContext, protoDrive.Properties.LimitSpeed);

        // Group metadata tags a parameter with a category name; only these three drive parameters
        // are tagged here, plus each control parameter and parameter set below.
        driveParameters.MotionDriverSimulation.AddMetaData("Group", "AxisParameters");
        driveParameters.RampUpTimeUnderLoad.AddMetaData("Group", "AccelerationParameters");
        driveParameters.RampStopTime.AddMetaData("Group", "AccelerationParameters");

        foreach (DriveGlobalControlParameter globalParam in protoDrive.GlobalControlParameters)
        {
            // Global parameters without an Index are skipped because AddGlobalControlParameter
            // takes a non-nullable index.
            if (globalParam.Index.HasValue)
            {
                AddGlobalControlParameter(driveParameters, globalParam.Name, globalParam.Value,
                    globalParam.Index.Value,
                    globalParam.Type, globalParam.Access, globalParam.EvalBoundary, globalParam.MinValue,
                    globalParam.MaxValue);
            }
        }

        foreach (DriveControlParameter controlParam in protoDrive.ControlParameters)
        {
            // Control parameters are matched by name and updated in place, with their fields
            // written through SetValueIfHasValue.
            var parameter = driveParameters.ControlParameters[controlParam.Name] ??
                            driveParameters.ControlParameters.AddNew(controlParam.Name);
            parameter.Access.SetValueIfHasValue(EnvironmentContext, controlParam.Access);
            parameter.EvalBoundary.SetValueIfHasValue(EnvironmentContext, controlParam.EvalBoundary);
            parameter.Index.SetValueIfHasValue(EnvironmentContext, controlParam.Index);
            parameter.MinValue.SetValueIfHasValue(EnvironmentContext, controlParam.MinValue);
            parameter.MaxValue.SetValueIfHasValue(EnvironmentContext, controlParam.MaxValue);

            parameter.AddMetaData("Group", "ControllerParameters");
            parameter.AddMetaData("IsList", true);

            foreach (DriveControlParameterParameterSet parameterSet in controlParam.ParameterSets)
            {
                // Parameter sets are matched by name ignoring case, so a catalog set named High
                // updates an existing set named high instead of adding a second one.
                var newParameterSet = parameter.ParameterSets.FirstOrDefault(s =>
                                          s.Name.Equals(parameterSet.Name, StringComparison.OrdinalIgnoreCase)) ??
                                      parameter.ParameterSets.AddNew(parameterSet.Name);
                newParameterSet.SetValueIfHasValue(EnvironmentContext, parameterSet.Value);
                newParameterSet.AddMetaData("Group", "ControllerParameters");
            }
        }

        // ImportMada EKO data
        ImportEkoData(Drive);

        // The additional brake is optional; without it, the five brake parameters are left as they
        // are.
        if (protoDrive.Properties.AdditionalBrake != null)
        {
            driveParameters.AdditionalBrakeOpenTime.SetValueIfHasValue(EnvironmentContext,
                protoDrive.Properties.AdditionalBrake.OpenTime);
            driveParameters.AdditionalBrakeCloseTime.SetValueIfHasValue(EnvironmentContext,
                protoDrive.Properties.AdditionalBrake.CloseTime);
            driveParameters.AdditionalBrakeDelayTime.SetValueIfHasValue(EnvironmentContext,
                protoDrive.Properties.AdditionalBrake.DelayTime);
            driveParameters.AdditionalBrakeHoldingTorque.SetValueIfHasValue(EnvironmentContext,
                protoDrive.Properties.AdditionalBrake.HoldingTorque);
            driveParameters.AdditionalBrakeDisableShortCircuitStop.SetValueIfHasValue(EnvironmentContext,
                protoDrive.Properties.AdditionalBrake.DisableShortCircuitStop);
        }
    }

    /// <summary>
    /// Stores EKO data as Base64 text of its protobuf binary form under the Mada\Model property
    /// path. One property holds the drive's EKO properties and one holds the slave tension, and
    /// each is written only when its data is present.
    /// </summary>
    private void ImportEkoData(IDrive drive)
    {
        DriveProperties driveProperties = protoDrive.Properties;
        if (driveProperties?.Eko != null)
        {
            // If there is EKO in this drive create a special property string.
            EkoDriveProperties ekoProperty = driveProperties.Eko;
            drive.PropertiesRoot.CreateProperty(
                "Mada\\Model\\Eko",
                ekoProperty.ToByteString().ToBase64());
        }

        EkoSlaveTension ekoSlaveTensionProperty = protoDrive.SlaveProperties?.EkoTension;
        if (ekoSlaveTensionProperty != null)
        {
            drive.PropertiesRoot.CreateProperty(
                "Mada\\Model\\EkoSlaveTension",
                ekoSlaveTensionProperty.ToByteString().ToBase64());
        }
    }

    /// <summary>
    /// Creates a drive object named Slave followed by the one-based index, so index 0 yields
    /// Slave1, and attaches it to the parent drive's SlaveDrives. SlaveType is always written, so
    /// each catalog slave needs SlaveProperties; the other five slave values are written only when
    /// present. A nested DriveProtomizer then repeats the whole ImportMada sequence for the slave,
    /// including access rights and any slave drives of its own.
    /// </summary>
    private void ImportRealSlaveDrive(Drive slaveDrive, int slaveIndex, ContextInfo contextInfo)
    {
        var propertyName = $"Slave{slaveIndex + 1}";
        var slave = ObjectStoreConnector.Create<IDrive>(propertyName);
        slave.DisplayName = propertyName;
        ObjectStoreConnector.Add(Drive.SlaveDrives, slave);

        var slaveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(slave, EnvironmentContext);
        slaveParameters.SlaveType.SetValue(EnvironmentContext,
            slaveDrive.SlaveProperties.Type.ToAtomsDriveSlaveType());

        if (slaveDrive.SlaveProperties.Reversion.HasValue)
        {
            slaveParameters.Reversion.SetValue(EnvironmentContext, slaveDrive.SlaveProperties.Reversion.Value);
        }

        if (slaveDrive.SlaveProperties.SpeedLag.HasValue)
        {
            slaveParameters.SpeedLag.SetValue(EnvironmentContext, slaveDrive.SlaveProperties.SpeedLag.Value);
        }

        if (slaveDrive.SlaveProperties.TorqueRatio.HasValue)
        {
            slaveParameters.TorqueRatio.SetValue(EnvironmentContext, slaveDrive.SlaveProperties.TorqueRatio.Value);
        }

        if (slaveDrive.SlaveProperties.PositionLag.HasValue)
        {
            slaveParameters.PositionLag.SetValue(EnvironmentContext, slaveDrive.SlaveProperties.PositionLag.Value);
        }

        if (slaveDrive.SlaveProperties.Tensioning.HasValue)
        {
            slaveParameters.Tensioning.SetValue(EnvironmentContext, slaveDrive.SlaveProperties.Tensioning.Value);
        }

        // Ensure a context object as this interface is implemented with some null-checks
        contextInfo ??= new ContextInfo();

        // The nested instance reads the slave's catalog record, receives the shared connector and
        // rights manager, and targets the newly created slave object.
        var driveProtomizer = new DriveProtomizer(EnvironmentContext, ParametersFactory, slaveDrive, filesCatalog)
        {
            ObjectStoreConnector = ObjectStoreConnector, AccessRightsManager = AccessRightsManager, Drive = slave
        };

        driveProtomizer.ImportMada(contextInfo);
    }

    ///<summary>
    ///Sets the default Access rights for the Tools.
    ///</summary>
    private void SetAccessRights()
    {
        // Landalia drives are read-only for all tools, with the catalog editor not even displaying
        // them. Other vendors get full access to the drive itself, but its properties root stays
        // read-only in SmartHMI and can't be accessed in WorkVisual or the catalog editor.
        if (IsLandalia)
        {
            AccessRightsManager.SetAccessRightsForTool(Drive, KnownTools.SmartHMI, AccessRights.ReadAccess,
                AccessRights.DisplayAccess);
            AccessRightsManager.SetAccessRightsForTool(Drive, KnownTools.WorkVisual, AccessRights.ReadAccess, AccessRights.DisplayAccess);
            AccessRightsManager.SetAccessRightsForTool(Drive, KnownTools.CatalogEditor, AccessRights.ReadAccess, AccessRights.NoAccess);
        }
        else
        {
            AccessRightsManager.SetAccessRightsForTool(Drive, KnownTools.SmartHMI, AccessRights.FullAccess,
                AccessRights.ReadAccess | AccessRights.DisplayAccess);
            AccessRightsManager.SetAccessRightsForTool(Drive, KnownTools.WorkVisual, AccessRights.FullAccess,
                AccessRights.ReadAccess | AccessRights.DisplayAccess);
            AccessRightsManager.SetAccessRightsForTool(Drive, KnownTools.CatalogEditor, AccessRights.FullAccess,
                AccessRights.ReadAccess);
            // Only the non-Landalia branch sets rights on PropertiesRoot; for Landalia drives, the
            // properties root is not touched here.
            AccessRightsManager.SetAccessRightsForTool(Drive.PropertiesRoot, KnownTools.SmartHMI, AccessRights.ReadAccess, AccessRights.NoAccess);
            AccessRightsManager.SetAccessRightsForTool(Drive.PropertiesRoot, KnownTools.WorkVisual, AccessRights.NoAccess,
                AccessRights.ReadAccess | AccessRights.ModifyAccess);
            AccessRightsManager.SetAccessRightsForTool(Drive.PropertiesRoot, KnownTools.CatalogEditor, AccessRights.NoAccess,
                AccessRights.ReadAccess | AccessRights.ModifyAccess);
        }
    }
}
