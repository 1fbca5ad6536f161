/*
 * Answers mapping requests for one machine by reading its machine data files through the
 * IMadaFiles facade and turning their contents into model objects. MapValue first lets
 * DefaultMappings try a context and only then falls back to MapMessage. The internal Get methods
 * each read one or more files: the properties XML, KrcAxes, NextGenDriveTech, CfCore, axis,
 * control, motor, servo, supply and AxisData files. Most of them pick the axis and tool motor from
 * the processor context. Raw motor, servo and supply file contents are registered in the files
 * catalog, and the returned references are stored in the results. Machine.dat, the robot
 * corrections and the external kinematic transformation numbers are each loaded on first use and
 * then reused.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    using Landalia.Logging;
    using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
    using Landalia.MachineConfig.Files;
    using Landalia.MachineConfig.Files.AxisData;
    using Landalia.MachineConfig.Files.AxisFile;
    using Landalia.MachineConfig.Files.CFCore;
    using Landalia.MachineConfig.Files.MMAxisAdapter;
    using Landalia.MachineConfig.Files.NextGenDriveTech;
    using Landalia.MachineConfig.Files.PropertiesXml;
    using Landalia.MachineConfig.Files.SupplyFile;
    using Landalia.MachineConfig.Io;
    using Landalia.MachineConfig.Model;
    using Landalia.MachineConfig.Tools;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using DriveSlaveType = Landalia.MachineConfig.Model.DriveSlaveType;

    /// <summary>
    /// Provides mapping support by implementing the value mapper interface for the mada files.
    /// </summary>
    public partial class MadaTreeValueMapper : ValueMapperBase
    {
        /// <summary>
        /// The two ramp stop URIs are read by their own getters and are filtered out of
        /// GetAdditionalProperties. All URI comparisons in this class ignore case.
        /// </summary>
        private const string RampStopApprovedUri = @"wov://machine/Root/Mada/Krc/RampStopApproved:boolean";
        private const string RampStopCustomerApprovedUri = @"wov://machine/Root/Mada/Krc/RampStopCustomerApproved:boolean";
        /// <summary>
        /// Unlike the ramp stop URIs, this URI is not filtered out, so a preferred RDC property
        /// also appears among the additional properties.
        /// </summary>
        private const string PreferredRdcUri = @"wov://machine/Root/PreferredRdc:string";

        private readonly IFilesCatalogBuilder filesCatalog;
        private readonly int machineNumber;
        private readonly IMadaFiles madaFiles;
        /// <summary>
        /// Computed once on first access. LazyThreadSafetyMode.None adds no locking, so the first
        /// access must not happen from several threads at once.
        /// </summary>
        private readonly Lazy<IReadOnlyList<int>> externalKinematicTransformationNumbers;
        /// <summary>
        /// Backing field for MachineDat. It stays null until the property first reads machine.dat.
        /// </summary>
        private IMachineDat machineDat;
        /// <summary>
        /// Backing field for RobcorDat. It is filled on first access.
        /// </summary>
        private IRobcorDat robcorDat;

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaTreeValueMapper"/> class.
        /// </summary>
        /// <param name="fileSystem">KRC file system access.</param>
        /// <param name="filesCatalog">Catalog for additional files.</param>
        /// <param name="machineNumber">Number of the machine to read information for.</param>
        public MadaTreeValueMapper(IKrcFileSystem fileSystem, IFilesCatalogBuilder filesCatalog, int machineNumber)
            : this(new MadaFiles(fileSystem, machineNumber > 0), filesCatalog, machineNumber)
        {
        }

        /// <summary>
        /// The public constructor builds a MadaFiles that receives the flag machineNumber &gt; 0.
        /// This overload lets an already prepared IMadaFiles be passed in. Both dependencies are
        /// checked for null, but machineNumber is stored without any range check.
        /// </summary>
        internal MadaTreeValueMapper(IMadaFiles madaFiles, IFilesCatalogBuilder filesCatalog, int machineNumber)
        {
            this.madaFiles = madaFiles ?? throw new ArgumentNullException(nameof(madaFiles));
            this.filesCatalog = filesCatalog ?? throw new ArgumentNullException(nameof(filesCatalog));
            this.machineNumber = machineNumber;
            this.externalKinematicTransformationNumbers = new Lazy<IReadOnlyList<int>>(this.GetExternalKinematicTransformationNumbers,
                LazyThreadSafetyMode.None);

            // Runs only after every field has been assigned, so Initialize can rely on madaFiles,
            // filesCatalog and the lazy value.
            this.Initialize();
        }

        /// <summary>
        /// Gets the robot corrections.
        /// </summary>
        /// <value>
        /// The robot corrections.
        /// </value>
        public IRobcorDat RobcorDat
        {
            get
            {
                // The file is read once and the result cached. If Data yields null, the file is
                // read again on every access.
                return this.robcorDat ?? (this.robcorDat = this.madaFiles.RobcorDat.Data);
            }
        }

        private IMachineDat MachineDat
        {
            get
            {
                // Same caching as RobcorDat. Callers check MachineDat.File.Exists before reading,
                // as GetPreferredPosition does.
                return this.machineDat ?? (this.machineDat = this.madaFiles.MachineDat.Data);
            }
        }

        /// <inheritdoc/>
        public override MappingResult MapValue(IProcessorContext context)
        {
            // A result that DefaultMappings handles is returned unchanged. Otherwise MapMessage's
            // result is returned as it is, whether or not it handled the context.
            MappingResult result = DefaultMappings.MapValue(context);
            if (result.IsHandled())
            {
                return result;
            }

            result = this.MapMessage(context);

            return result;
        }

        internal IEnumerable<string> GetAdditionalComponents(IProcessorContext context)
        {
            // The name goes through ComputeName's full precedence: custom name, multi-trafo name,
            // external kinematic name, then $TRAFONAME. Because this is an iterator, the name is
            // computed and machine information is read only when enumeration starts.
            var name = this.ComputeName(context);
            foreach (var component in this.madaFiles.MachineInformation.Data.GetAdditionalComponents(name))
            {
                yield return component;
            }
        }

        internal IDictionary<string, string> GetAdditionalProperties(IProcessorContext cotext)
        {
            // Returns an empty dictionary when the properties XML file is absent. Dictionary.Add
            // throws ArgumentException if two properties share a URI. The default key comparer is
            // case sensitive, so two URIs that differ only in case are both kept.
            var additionalProperties = new Dictionary<string, string>();

            if (this.madaFiles.PropertiesXml.File.Exists)
            {
                foreach (var property in this.madaFiles.PropertiesXml.Data.Properties)
                {
                    if (!RampStopApprovedUri.Equals(property.Uri, StringComparison.InvariantCultureIgnoreCase)
                        && !RampStopCustomerApprovedUri.Equals(property.Uri, StringComparison.InvariantCultureIgnoreCase))
                    {
                        additionalProperties.Add(property.Uri, property.Value);
                    }
                }
            }

            return additionalProperties;
        }

        internal bool GetModelControlActivated(IProcessorContext context)
        {
            // With no model control section the axis counts as not activated. Otherwise the
            // activation flag for the KRC axis index is returned.
            if (this.madaFiles.KrcAxes.Data.ModelControlData == null)
            {
                return false;
            }

            var axis = GetKrcAxisIndex(context);
            return this.madaFiles.KrcAxes.Data.ModelControlData.IsActivated(axis);
        }

        internal AxisBrakeTest GetBrakeTestSettings(IProcessorContext context)
        {
            // The settings come from one of two sources. If KrcAxes has no brake test section,
            // mdrBrakeTest.ini is used when it exists, and null is returned when it does not. If
            // the section exists, the axis file and KrcAxes supply the values instead.
            if (this.madaFiles.KrcAxes.Data.Braketest == null)
            {
                // This axis number comes from the static GetAxisNumber helper. The other branch
                // uses context.GetAxisNumber() passed through GetAxisId.
                int axisNumber = GetAxisNumber(context);
                if (this.madaFiles.MdrBrakeTestIni.File.Exists)
                {
                    Logger.Trace("Brake test settings defined in mdrBrakeTest.ini file.");
                    return new AxisBrakeTest
                    {
                        SafetyFactor = this.madaFiles.MdrBrakeTestIni.Data.SafetyFactory,
                        AxisVel = this.madaFiles.MdrBrakeTestIni.Data.GetAxisVel(axisNumber),
                        Activated = this.madaFiles.MdrBrakeTestIni.Data.GetActivated(axisNumber),
                        TravAngle = this.madaFiles.MdrBrakeTestIni.Data.GetTravAngle(axisNumber)
                    };
                }
            }
            else
            {
                var axisId = GetAxisId(context.GetAxisNumber());

                if (!axisId.HasValue)
                {
                    // With no axis id there is no axis configuration to look up, so no brake test
                    // settings are returned.
                    return null;
                }

                // The NextGenDriveTech axis entry names the axis file that holds the safety factor
                // and velocity. Activation comes from KrcAxes, indexed by the KRC index of the
                // same axis id.
                var axis = this.madaFiles.NextGenDriveTech.Data.AxisConfig.GetAxis(axisId.Value);

                var axisFile = this.madaFiles.GetAxisFile(axis.ConfigFile);
                Logger.Trace("Brake test settings defined in KrcAxes and axis files.");
                return new AxisBrakeTest
                {
                    SafetyFactor = axisFile.BrakeTest.SafetyFactor,
                    AxisVel = axisFile.BrakeTest.AxisVel,
                    Activated = this.madaFiles.KrcAxes.Data.Braketest.IsActivated(this.GetKrcAxisIndex(axisId)),
                    TravAngle = 10
                };
            }

            return null;
        }

        /// <summary>
        /// Gets the control parameters from CTRL file.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Drive control parameters.</returns>
        internal IEnumerable<DriveControlParameter> GetControlParameters(IProcessorContext context)
        {
            // ElementAt throws ArgumentOutOfRangeException when the context's tool motor index is
            // beyond the axis file's list. Because this method is an iterator, that exception and
            // any file lookup failure appear on the first MoveNext, not at the call.
            var toolMotor = this.GetAxisFile(context).ToolMotors.ElementAt(context.GetToolMotorIndex());
            var ctrlParameterFile = this.madaFiles.GetNgCtrlFile(toolMotor.ParameterFile);
            foreach (var parameter in ctrlParameterFile.Parameters)
            {
                // Copies each CTRL parameter's limits, access and index, then all of its named
                // value sets.
                var mdrCtrlParameter = new DriveControlParameter
                {
                    Access = parameter.Access,
                    EvalBoundary = parameter.EvalBoundary,
                    Index = parameter.Index,
                    MaxValue = parameter.MaxValue,
                    MinValue = parameter.MinValue,
                    Name = parameter.Name
                };

                foreach (var set in parameter.Sets)
                {
                    mdrCtrlParameter.ParameterSets.Add(new DriveControlParameterParameterSet
                    {
                        Name = set.Name,
                        Value = set.Value
                    });
                }

                yield return mdrCtrlParameter;
            }
        }

        internal IEnumerable<DriveControlParameter> GetControlHdFtcParameters(IProcessorContext context)
        {
            // The name of the HD FTC file is derived from the context. A missing file gives an
            // empty sequence and not an exception.
            var ctrlHdFtcFileName = GetCtrlHdFtcFileName(context);
            var ctrlHdFtcParameterFile = this.madaFiles.GetNgCtrlHdFtcFile(ctrlHdFtcFileName);

            if (ctrlHdFtcParameterFile == null)
            {
                // Not all drives have a <drivefilenumber>CTRLHDFTC.xml
                // Those that don't, don't have the ExtendedDriveConfig set to True and don't show the tab in ProDoc
                yield break;
            }

            foreach (var parameter in ctrlHdFtcParameterFile.Parameters)
            {
                // Same field-by-field copy as GetControlParameters, but from the HD FTC file.
                var mdrCtrlParameter = new DriveControlParameter
                {
                    Access = parameter.Access,
                    EvalBoundary = parameter.EvalBoundary,
                    Index = parameter.Index,
                    MaxValue = parameter.MaxValue,
                    MinValue = parameter.MinValue,
                    Name = parameter.Name
                };

                foreach (var set in parameter.Sets)
                {
                    mdrCtrlParameter.ParameterSets.Add(new DriveControlParameterParameterSet
                    {
                        Name = set.Name,
                        Value = set.Value
                    });
                }

                yield return mdrCtrlParameter;
            }
        }

        internal DriveFilters GetDriveFilters(IProcessorContext context)
        {
            // For machines that are not robots, the KRC index is shifted by 6 before the CfCore
            // lookup. For example, index 1 looks up CfCore axis 7.
            int axisId = this.GetKrcAxisIndex(context);
            if (!this.IsRobot()) // handling for axes
            {
                axisId += 6;
            }

            var axis = this.madaFiles.CfCore.Data.AxisConfiguration.GetAxis(axisId);
            if (axis != null)
            {
                List<CfCoreFilterElement> preFilter = axis.Control.PreFilter;
                List<CfCoreFilterElement> postFilter = axis.Control.PostFilter;
                // Returns null when CfCore has no such axis or both filter lists are empty.
                // Otherwise the collection initializers add each projected sequence to the
                // existing Pre and Post collections, keeping file name and id.
                if (preFilter.Any() || postFilter.Any())
                {
                    return new DriveFilters
                    {
                        Pre =
                        {
                            preFilter.Select(p => new DriveFilter
                            {
                                ConfigFileName = p.ConfigFileName,
                                Id = p.Id
                            })
                        },
                        Post =
                        {
                            postFilter.Select(p => new DriveFilter
                            {
                                ConfigFileName = p.ConfigFileName,
                                Id = p.Id
                            })
                        }
                    };
                }
            }

            return null;
        }

        internal MappingResult GetAdditionalBrakeProperties(IProcessorContext context)
        {
            var toolMotor = this.GetAxisFile(context).ToolMotors.ElementAt(context.GetToolMotorIndex());

            // A tool motor with an additional brake yields a partial result that holds a new
            // AdditionalBrakeProperties, leaving its members to further mapping. Otherwise the
            // result is complete and carries no value.
            if (toolMotor?.AdditionalBrake != null)
            {
                return MappingResult.PartiallyHandled(new AdditionalBrakeProperties());
            }

            return MappingResult.HandledCompletely();
        }

        internal IEnumerable<DriveGlobalControlParameter> GetGlobalControlParameters(IProcessorContext context)
        {
            // Same file lookup as GetControlParameters, but it yields the global parameters,
            // including their data type.
            var toolMotor = this.GetAxisFile(context).ToolMotors.ElementAt(context.GetToolMotorIndex());
            var ctrlParameterFile = this.madaFiles.GetNgCtrlFile(toolMotor.ParameterFile);
            foreach (var parameter in ctrlParameterFile.GlobalParameters)
            {
                yield return new DriveGlobalControlParameter
                {
                    Access = parameter.Access,
                    EvalBoundary = parameter.EvalBoundary,
                    Index = parameter.Index,
                    MaxValue = parameter.MaxValue,
                    MinValue = parameter.MinValue,
                    Name = parameter.Name,
                    Type = parameter.Type,
                    Value = parameter.Value,
                    DataType = parameter.DataType
                };
            }
        }

        /// <summary>
        /// Gets the drive global control HDv parameters from a file like <see cref="GetControlHdFtcParameters(IProcessorContext)"/>.
        /// </summary>
        internal IEnumerable<DriveGlobalControlParameter> GetGlobalControlHdFtcParameters(IProcessorContext context)
        {
            // Returns nothing when the HD FTC file is missing. Unlike the CTRL variant, DataType
            // is not copied here.
            var ctrlHdFtcFileName = GetCtrlHdFtcFileName(context);
            var ctrlHdFtcParameterFile = this.madaFiles.GetNgCtrlHdFtcFile(ctrlHdFtcFileName);

            if (ctrlHdFtcParameterFile == null)
            {
                yield break;
            }

            foreach (var parameter in ctrlHdFtcParameterFile.GlobalParameters)
            {
                yield return new DriveGlobalControlParameter
                {
                    Access = parameter.Access,
                    EvalBoundary = parameter.EvalBoundary,
                    Index = parameter.Index,
                    MaxValue = parameter.MaxValue,
                    MinValue = parameter.MinValue,
                    Name = parameter.Name,
                    Type = parameter.Type,
                    Value = parameter.Value
                };
            }
        }

        internal LinkedSensor GetLinkedSensor(IProcessorContext context)
        {
            var servoAxis = this.GetAxisFile(context);

            // Returns null when the axis file or its sensor list is null, and also null when the
            // list is empty. More than one sensor throws NotSupportedException.
            if (servoAxis?.LinkedSensors != null)
            {
                if (servoAxis.LinkedSensors.Count > 1)
                {
                    throw new NotSupportedException($"More then one linked sensor for axis ID {GetAxisId(context.GetAxisNumber())} not supported");
                }

                return servoAxis.LinkedSensors.FirstOrDefault();
            }

            return null;
        }

        internal MotorServoData GetMotorServoData(IProcessorContext context)
        {
            var servoAxis = this.GetAxisFile(context);
            // The tool motor names the motor and servo files. Their raw data is registered in the
            // files catalog under each file's name, and the returned references are stored
            // alongside the copied motor attributes.
            var toolMotor = servoAxis.ToolMotors.ElementAt(context.GetToolMotorIndex());

            var motor = this.madaFiles.GetMotorFile(toolMotor.MotorFile);
            var servo = this.madaFiles.GetServoFile(toolMotor.ServoFile);

            return new MotorServoData
            {
                MotorData = this.filesCatalog.Add(motor.FileName, motor.GetData()),
                ServoData = this.filesCatalog.Add(servo.FileName, servo.GetData()),
                MotorId = motor.Id,
                Current = motor.Current,
                MaxSpeed = motor.MaxSpeed,
                RatioMotorEncoder = motor.RatioMotorEncoder,
                ServoType = motor.ServoType
            };
        }

        /// <summary>
        /// Returns true when a linked sensor exists and null when none does; it never returns
        /// false. The NotSupportedException from GetLinkedSensor passes through.
        /// </summary>
        internal bool? GetPositionTrackerRequired(IProcessorContext context)
        {
            var sensor = this.GetLinkedSensor(context);

            if (sensor == null)
            {
                return null;
            }

            return true;
        }

        internal MappingResult GetPreferredPosition(IProcessorContext context)
        {
            // A Behavior section in the properties XML decides the result on its own: RobRoot wins
            // over Tool, and if neither is set the result has no value. Machine.dat is then not
            // consulted.
            if (this.madaFiles.PropertiesXml.File.Exists)
            {
                var behavior = this.madaFiles.PropertiesXml.Data.Behavior;
                if (behavior != null)
                {
                    if (behavior.RobRoot)
                    {
                        return MappingResult.HandledCompletely(PreferredPosition.RobRoot);
                    }
                    else if (behavior.Tool)
                    {
                        return MappingResult.HandledCompletely(PreferredPosition.Tool);
                    }

                    return MappingResult.HandledCompletely();
                }
            }

            // This check applies only without a Behavior section. An external machine type of
            // "ERSYS" for this machine number gives RobRoot.
            if (this.madaFiles.MachineDat.File.Exists && this.MachineDat.GetExternalMachineType(this.machineNumber) == "ERSYS")
            {
                return MappingResult.HandledCompletely(PreferredPosition.RobRoot);
            }

            return MappingResult.HandledCompletely();
        }

        internal string GetModelControlledFile(IProcessorContext context)
        {
            // Null when KrcAxes has no model control data.
            return this.madaFiles.KrcAxes.Data.ModelControlData?.GainTabFile;
        }

        internal string GetPreferredRdc(IProcessorContext context)
        {
            // The name is computed even when the properties XML ends up supplying the answer.
            string machineName = ComputeName(context);

            if (this.madaFiles.PropertiesXml != null && this.madaFiles.PropertiesXml.File.Exists)
            {
                var rdcProperty = this.madaFiles.PropertiesXml.Data.Properties.FirstOrDefault(p => PreferredRdcUri.Equals(p.Uri, StringComparison.InvariantCultureIgnoreCase));

                if (rdcProperty != null && !string.IsNullOrWhiteSpace(rdcProperty.Value))
                {
                    // "Standard" in any case returns null. A blank or missing property falls
                    // through to the machine information lookup by name.
                    if (string.Equals(rdcProperty.Value, "Standard", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return null;
                    }
                    else
                    {
                        return rdcProperty.Value;
                    }
                }
            }

            return this.madaFiles.MachineInformation.Data.GetPreferredRdc(machineName);
        }

        internal bool GetRampStopApproved()
        {
            // Returns false when the file, the property or its value is absent or blank.
            // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace,
            // and throws FormatException for anything else.
            if (this.madaFiles.PropertiesXml.File.Exists)
            {
                var rampStopApproved = this.madaFiles.PropertiesXml.Data.Properties.FirstOrDefault(p => RampStopApprovedUri.Equals(p.Uri, StringComparison.InvariantCultureIgnoreCase));

                if (rampStopApproved != null && !string.IsNullOrWhiteSpace(rampStopApproved.Value))
                {
                    return bool.Parse(rampStopApproved.Value);
                }
            }

            return false;
        }

        internal bool GetRampStopCustomerApproved()
        {
            // Same rules as GetRampStopApproved, applied to the customer approval URI.
            if (this.madaFiles.PropertiesXml.File.Exists)
            {
                var rampStopCustomerApproved = this.madaFiles.PropertiesXml.Data.Properties.FirstOrDefault(p => RampStopCustomerApprovedUri.Equals(p.Uri, StringComparison.InvariantCultureIgnoreCase));

                if (rampStopCustomerApproved != null && !string.IsNullOrWhiteSpace(rampStopCustomerApproved.Value))
                {
                    return bool.Parse(rampStopCustomerApproved.Value);
                }
            }

            return false;
        }

        internal IEnumerable<Drive> GetSlaveDrives(IProcessorContext context)
        {
            // Yields nothing without the MM axis adapter file, without an axis id, or when the
            // context itself is a slave drive. A master drive yields one new Drive per slave entry
            // of its module.
            if (this.madaFiles.MmAxisAdapter.File.Exists)
            {
                int? axisId = GetAxisId(context.GetAxisNumber());

                if (!axisId.HasValue)
                {
                    yield break;
                }

                if (!context.IsSlaveDrive())
                {
                    var module = this.madaFiles.MmAxisAdapter.Data.FindDrive(axisId.Value);
                    if (module != null)
                    {
                        foreach (var slave in module.Slaves)
                        {
                            yield return new Drive();
                        }
                    }
                }
            }
        }

        internal MachineSupplyRequirements GetSupplyRequirements()
        {
            // Note: Only one supply per machine is supported

            var supplyRequirements = new MachineSupplyRequirements();

            // Only the first supply is read. First throws InvalidOperationException when the
            // supply list is empty.
            var supplyConfigFile = this.madaFiles.NextGenDriveTech.Data.SupplyConfig.Supply.First().ConfigFile;
            if (supplyConfigFile != null)
            {
                // The supply type, clocking voltage and ballast resistor pack are parsed from the
                // config file name itself, not from the file's contents.
                supplyRequirements.SupplyType = SupplyFileNameParser.GetSupplyType(supplyConfigFile);
                supplyRequirements.ClockingVoltage = SupplyFileNameParser.GetClockingVoltage(supplyConfigFile);
                supplyRequirements.RequiredBallastResistorPack = SupplyFileNameParser.GetBallastResistorPackPower(supplyConfigFile);
                var voltage = SupplyFileNameParser.GetSupplyVoltage(supplyConfigFile);
                // A parsed voltage of zero or below leaves the required intermediate circuit
                // voltage unset.
                if (voltage > 0)
                {
                    supplyRequirements.RequiredIntermediateCircuitVoltage = voltage;
                }

                var supplyFile = this.madaFiles.GetSupplyFile(supplyConfigFile);
                if (supplyFile != null)
                {
                    // The file is registered under its name without directory. Its servo file is
                    // then resolved and registered the same way, and a missing file is only
                    // logged, leaving that property unset.
                    supplyRequirements.SupplyFile = this.filesCatalog.Add(Path.GetFileName(supplyConfigFile), supplyFile.GetData());
                    var servoFileName = supplyFile.GetSupplyServoFile();
                    var servoFile = this.madaFiles.GetServoFile(servoFileName);
                    if (servoFile == null)
                    {
                        Logger.Warn("Servo file \"{0}\" not found.", servoFileName);
                    }
                    else
                    {
                        supplyRequirements.SupplyServoFile = this.filesCatalog.Add(Path.GetFileName(servoFileName), servoFile.GetData());
                    }
                }
                else
                {
                    Logger.Warn("Supply file \"{0}\" not found.", supplyConfigFile);
                }
            }

            return supplyRequirements;
        }

        internal DynamicData ReadDynamicData(IProcessorContext context)
        {
            // Without AxisData.xml there is no dynamic data, so null is returned before any axis
            // lookup.
            if (!this.madaFiles.AxisData.File.Exists)
            {
                // do nothing if AxisData.xml not exist
                return null;
            }

            // Uses the mapped axis id when there is one and otherwise the raw context axis number.
            // For example, if GetAxisId yields null for axis 3, entries with Number 3 are
            // searched.
            int axisNumber = GetAxisId(context.GetAxisNumber()) ?? context.GetAxisNumber();

            // Takes the first entry with a matching number. If none matches, the miss is logged at
            // debug level and null is returned.
            AxisElement retVal =
                this.madaFiles.AxisData.Data.DynDat.Axis.FirstOrDefault(a => a.Number.Equals(axisNumber));

            if (retVal == null)
            {
                Logger.Debug("Did not find DynamicModel data for axis {0} in the AxisData.xml", axisNumber);
                return null;
            }

            return retVal.ToDynamicData();
        }

        internal bool TryGetCustomName(out string name)
        {
            // The out value is reset first, so it is null whenever false is returned. An empty
            // ProductName still counts as a custom name, because only null is rejected.
            name = null;
            if (this.madaFiles.PropertiesXml != null && this.madaFiles.PropertiesXml.File.Exists && this.madaFiles.PropertiesXml.Data.ProductName != null)
            {
                name = this.madaFiles.PropertiesXml.Data.ProductName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the three known slave types case-insensitively. Any other value, including null,
        /// maps to Default.
        /// </summary>
        private static Model.DriveSlaveType GetSlaveType(string type)
        {
            if (string.Equals(type, "PositionSlave", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveSlaveType.PositionSlave;
            }
            else if (string.Equals(type, "TorqueSlave", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveSlaveType.TorqueSlave;
            }
            else if (string.Equals(type, "TensionSlave", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveSlaveType.TensionSlave;
            }

            return DriveSlaveType.Default;
        }

        private MappingResult ComputeDisplayName(IProcessorContext context)
        {
            // A MachineVariant message with a non-blank Name wins. Otherwise the computed machine
            // name is used, and the result is complete in both cases.
            if (context.Message is MachineVariant message && !string.IsNullOrWhiteSpace(message.Name))
            {
                return MappingResult.HandledCompletely(message.Name);
            }

            return MappingResult.HandledCompletely(this.ComputeName(context));
        }

        private bool ComputeExperimental(IProcessorContext context)
        {
            // Experimental status depends only on whether the experimental file exists. The
            // context is not used.
            return this.madaFiles.ExperimentalFile.Exists;
        }

        private string ComputeName(IProcessorContext context)
        {
            // The custom product name is returned as is. The other three sources go through
            // NameHandling first.
            if (this.TryGetCustomName(out string customName))
            {
                return customName;
            }

            if (this.IsMultiTrafoExternalKinematic())
            {
                return this.ComputeNameForMultiTrafoExternalKinematic();
            }

            if (this.IsExternalKinematic())
            {
                return NameHandling.GetMachineNameFromTrafoName(this.FromMachineDat<string>($"$ET{this.machineNumber}_NAME"));
            }

            return NameHandling.GetMachineNameFromTrafoName(this.FromMachineDat<string>("$TRAFONAME"));
        }

        private string ComputeNameForMultiTrafoExternalKinematic()
        {
            // Reads the names of transformations n and n + 1. For example, machine number 2 reads
            // $ET2_NAME and $ET3_NAME.
            string trafoName1 = this.FromMachineDat<string>($"$ET{this.machineNumber}_NAME");
            string trafoName2 = this.FromMachineDat<string>($"$ET{this.machineNumber + 1}_NAME");
            return NameHandling.GetMachineNameFromTrafoName(this.ComputeNameForMultiTrafoExternalKinematic(trafoName1, trafoName2));
        }

        private string ComputeNameForMultiTrafoExternalKinematic(string trafoName1, string trafoName2)
        {
            // Cuts trailing characters that are neither letters nor digits, so "TRACK_" becomes
            // "TRACK". A value with no letter or digit, such as "__", is returned unchanged.
            string TrimRightNoneDigitsOrLetters(string value)
            {
                for (int i = value.Length - 1; i >= 0; i--)
                {
                    if (char.IsLetterOrDigit(value[i]))
                    {
                        return value.Substring(0, i + 1);
                    }
                }

                return value;
            }

            // Builds the longest common prefix using case-sensitive character comparison, stopping
            // at the first mismatch or at the end of the shorter name. For example, "TRACK_A1" and
            // "TRACK_B1" share "TRACK_", which is trimmed to "TRACK".
            var sb = new StringBuilder();
            for (int i = 0; i < trafoName1.Length; i++)
            {
                if (i >= trafoName2.Length)
                {
                    return TrimRightNoneDigitsOrLetters(sb.ToString());
                }

                if (trafoName1[i] != trafoName2[i])
                {
                    return TrimRightNoneDigitsOrLetters(sb.ToString());
                }

                sb.Append(trafoName1[i]);
            }

            return TrimRightNoneDigitsOrLetters(sb.ToString());
        }
    }
}
