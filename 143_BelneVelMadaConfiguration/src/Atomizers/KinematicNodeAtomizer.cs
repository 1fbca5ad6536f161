/*
 * Imports one kinematic node's axis settings from a set of machine data files into the node's
 * parameter object, and hands drive data on to the atomizer of the node's master drive. ImportMada
 * is the entry point: it reads axis identity from the incoming ContextInfo, sets the IsRobot and
 * IsLandalia flags, and applies access rights. It then fills parameters from the machine data
 * model, brake test sources, model control data, dynamic model data, the drive technology file and
 * a linked sensor file. The axes file is kept in a field because the brake test helpers read it
 * later, so ImportMada must load it before they run. A second ContextInfo collects the values that
 * CreateDrives passes to the drive atomizer. Several steps branch on
 * EnvironmentContext.EnvironmentInfo and reuse existing objects in the back-to-model modes instead
 * of creating new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// Imports a kinematic node from a MADA file set and intialize an object for every 
    /// DomainObjectType in the hierarchy of the KinematicNode
    /// </summary>
    public class KinematicNodeAtomizer : MadaAtomizer
    {
        /// <summary>
        /// Supplies the machine data model from which ImportMachineDataFile reads the per-axis
        /// values.
        /// </summary>
        private readonly IDatModelProvider datModelProvider;
        /// <summary>
        /// May be null; GetMotorName then falls back to the raw motor ID when building the drive
        /// name.
        /// </summary>
        private readonly IProvideDriveDefaultValues driveDefaultValueProvider;
        /// <summary>
        /// May be null; GetToolMotor then returns the first tool motor, and ImportRampStopGroup
        /// compares against a coupling group of 1.
        /// </summary>
        private readonly IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// Parsed once in the constructor; it stays null when the loader returns no such file, and
        /// then the emergency stop gear torque is not imported.
        /// </summary>
        private readonly KrlMadaFile robCorFile;

        /// <summary>
        /// Assigned by ImportMada and read afterwards by ImportBrakeTestSettings and
        /// ImportBrakeTestFromXml, so both depend on ImportMada having loaded it first.
        /// </summary>
        private KrcAxesFile krcAxesFile;

        /// <summary>
        /// Instantiates a new KinematicNodeAtomizer with an IMadaFileLoader which caches all MADA files and keeps track
        /// of already imported files as well as an EnvironmentContext which contains, e.g., a reference to the ObjectStore
        /// into which the created DomainObjects shall be imported
        /// </summary>
        public KinematicNodeAtomizer(IEnvironmentContext environmentContext, IMadaAtomizerFactory madaAtomizerFactory, IMadaFileLoader madaFileLoader, IParametersFactory parametersFactory, IDatModelProvider datModelProvider, IProvideDriveDefaultValues driveDefaultValueProvider, IMadaServicesFactory madaServicesFactory)
            : base(environmentContext, madaAtomizerFactory, madaFileLoader, parametersFactory)
        {
            this.datModelProvider = datModelProvider;
            this.driveDefaultValueProvider = driveDefaultValueProvider;
            this.madaServicesFactory = madaServicesFactory;
            // The raw text and path are parsed again into a KrlMadaFile so that its variables can
            // later be read by name.
            var robCorFileStructured = madaFileLoader.GetFile<UntouchedMadaFile>("$robcor.dat");
            if (robCorFileStructured != null)
            {
                this.robCorFile = new KrlMadaFile(robCorFileStructured.StringContent, robCorFileStructured.Path);
            }
        }

        /// <summary>
        /// Gets or sets the KinematicNode to which the MADA file should be imported to
        /// </summary>
        public IKinematicNode KinematicNode { get; set; }

        /// <summary>
        /// Imports missing parameters for the AxisDomainObject from the MADA file set
        /// </summary>
        /// <param name="contextInfo">Has to contain all AxisDomainObjects to which the DataModelDomainObject belongs.</param>
        public override void ImportMada(ContextInfo contextInfo)
        {
            // The bracket is opened before the argument check and is closed at the end of the
            // method.
            var bracket0 = Logger.CreateBracket(string.Format("AtomizingNode{0}", KinematicNode));
            if (contextInfo == null)
            {
                throw new ArgumentNullException("contextInfo");
            }

            // Collects the values forwarded to nested objects; CreateDrives adds its own keys to
            // this same context before handing it to the drive atomizer.
            var newContextInfo = new ContextInfo();

            //pass new information to objects contained in nested kinematic nodes
            var kinematicType = contextInfo.GetKinematicType();
            int axisCount = contextInfo.Get<int>("AxisCount"); 
            newContextInfo.Add("KinematicType", kinematicType);
            newContextInfo.Add("AxisCount", axisCount);
            // IsRobot is true only when the incoming context reports the Robot kinematic type.
            this.IsRobot = kinematicType == KinematicTypeEnum.Robot;
            if (contextInfo.Contains("MachineVendor"))
            {
                newContextInfo.Add("MachineVendor", contextInfo.Get<string>("MachineVendor"));
                // The Landalia flag has to be set before access rights and machine data are
                // imported, because both branch on it.
                this.IsLandalia = contextInfo.Get<string>("MachineVendor").Contains(LandaliaVendorString);
            }
            else
            {
                // Resetting the flag explicitly keeps a value from an earlier import with this
                // instance from carrying over.
                this.IsLandalia = false;
            }

            // Relies on IsLandalia, which both branches above have just assigned.
            this.SetAccessRightsForThisKinematicNode();
            // Every later import step writes into this parameter object, so a parameter object of
            // the wrong type stops the whole import here.
            var kinematicNodeParameters = this.ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(this.KinematicNode, MadaAtomizer.EnvironmentContext);
            if (kinematicNodeParameters == null)
            {
                throw new ArgumentException("The atomizer expects parameters of type IKinematicNodeParametersKrc!");
            }

            var nextGenDriveTech = this.MadaFileLoader.GetFile<NextGenDriveTechFile>("NextGenDriveTech.xml");
            
            // Assigned to the field before ImportBrakeTestSettings runs, because the brake test
            // helpers read the field rather than taking the file as an argument.
            this.krcAxesFile = this.MadaFileLoader.GetFile<KrcAxesFile>("KRCAxes.xml");
            // The axis number is one-based (the brake test helpers use axisNumber - 1 as a bit
            // index), while the axis index is zero-based (the last axis has index axisCount - 1).
            var axisName = contextInfo.Get<string>("AxisName");
            var axisNumber = contextInfo.Get<int>("AxisNumber");
            var axisIndex = contextInfo.Get<int>("AxisIndex");
            // Matches the axis by exact, case-sensitive name; when no entry matches, coupling,
            // drive creation, ramp stop group and linked sensor import are all skipped.
            var krcAxis = this.krcAxesFile.Axes.AxisList.FirstOrDefault(x => x.StandAlone.Name.Equals(axisName));
            newContextInfo.Add("AxisNumber", axisNumber);
            newContextInfo.Add("AxisIndex", axisIndex);                

            // Machine data is imported first; it writes the Interpolator parameter, which later
            // imports of the same node test before doing anything.
            this.ImportMachineDataFile(axisNumber, kinematicNodeParameters, axisCount, axisIndex);
            using (var bracket = Logger.CreateBracket("Import brake test settings"))
            {
                this.ImportBrakeTestSettings(axisName, kinematicNodeParameters, axisNumber);
            }

            using (var bracket = Logger.CreateBracket("ImportModelControlData"))
            {
                this.ImportModelControlData(kinematicNodeParameters, this.krcAxesFile, axisIndex);
            }

            // ImportDynamicModelData always runs because it is the left operand; the machine-level
            // flag is set only when it returned true and the node belongs to a kinematic machine.
            if (this.ImportDynamicModelData(axisNumber, kinematicNodeParameters) && this.KinematicNode.KinematicMachine != null)
            {
                //the value inside the properties universe are empty -> set the dynamic model property true and "UseDynamicModel" will be serialized
                var kinematicMachineParameters =
                   this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(this.KinematicNode.KinematicMachine, MadaAtomizer.EnvironmentContext);
                if (kinematicMachineParameters == null)
                {
                    throw new ArgumentException("The atomizer expects parameters of type IKinematicMachineParametersKrc!");
                }

                kinematicMachineParameters.UseDynamicModel.SetValue(MadaAtomizer.EnvironmentContext, true);
            }

            if (krcAxis != null)
            {
                kinematicNodeParameters.DecouplingPossible.SetValue(MadaAtomizer.EnvironmentContext, krcAxis.Coupling);
                // The drive technology axis is matched by formatting its numeric ID with the
                // invariant culture and comparing it to the string ID from the axes file; for
                // example, ID 7 matches "7" but not "07".
                var nextGenAxis = nextGenDriveTech.AxisConfig.Axis.FirstOrDefault(someAxis => someAxis.ID.ToString(CultureInfo.InvariantCulture) == krcAxis.ID);
                var driveIndex = nextGenDriveTech.AxisConfig.Axis.IndexOf(nextGenAxis);
                

                // Forwarded so that the drive atomizer knows the position of this axis within the
                // drive technology axis list.
                newContextInfo.Add("DriveIndex", driveIndex);
                // A matched axes-file entry without a counterpart in the drive technology file
                // stops the import.
                if (nextGenAxis == null)
                {
                    throw new System.InvalidOperationException(string.Format("Did not find axis ID '{0}' in NextGenDriveTech!", krcAxis.ID));
                }
                else
                {
                    using (var bracket = Logger.CreateBracket("CreateDrives"))
                    {
                    // The axis number is passed as the drive ID that CreateDrives adds to the
                    // context.
                    this.CreateDrives(nextGenAxis, axisNumber, newContextInfo);
                }
            }
                // Runs for every matched axis, even when CreateDrives returned early without
                // creating a drive.
                this.ImportRampStopGroup(kinematicNodeParameters, nextGenAxis);

                // A missing or empty sensor list leaves the sensor parameters untouched; exactly
                // one sensor is imported, and more than one aborts the import.
                if (nextGenAxis.AxisFile.LinkedSensors != null)
                {
                    if (nextGenAxis.AxisFile.LinkedSensors.Count > 1)
                    {
                        throw new System.NotSupportedException(string.Format("More then one linked sensor for axis ID {0} not supported", krcAxis.ID));
                    }
                    else if (nextGenAxis.AxisFile.LinkedSensors.Count == 1)
                    {
                        this.ImportLinkedSensor(kinematicNodeParameters, nextGenAxis);
                    }
                }
            }
            bracket0.Close();
        }

        /// <summary>
        /// Writes ModelControlled only when the axes file carries an activation set; the ?.
        /// operator also covers a missing ModelControlData element. The activation is looked up by
        /// the zero-based axis index.
        /// </summary>
        private void ImportModelControlData(IKinematicNodeParametersKrc kinematicNodeParametersKrc, KrcAxesFile krcAxesFile, int axisIndex)
        {
            if (krcAxesFile.ModelControlData?.AxesActivated != null)
            {
                kinematicNodeParametersKrc.ModelControlled.SetValue(MadaAtomizer.EnvironmentContext, krcAxesFile.ModelControlData.IsActivated(axisIndex));
            }
        }

        /// <summary>
        /// Each reduction is copied only when the machine data model has a value for it, so a
        /// missing value leaves the parameter as it was instead of clearing it.
        /// </summary>
        private static void SetEcoLevelReduction(IKinematicNodeParametersKrc kinematicNodeParametersKrc, IMachineDatAxisParameters machineDatAxisParameters)
        {
            if (machineDatAxisParameters.VelocityEcoReduction.HasValue)
            {
                kinematicNodeParametersKrc.VelocityEcoReduction.SetValue(
                    MadaAtomizer.EnvironmentContext,
                    machineDatAxisParameters.VelocityEcoReduction.Value);
            }

            if (machineDatAxisParameters.AccelerationEcoReduction.HasValue)
            {
                kinematicNodeParametersKrc.AccelerationEcoReduction.SetValue(
                    MadaAtomizer.EnvironmentContext,
                    machineDatAxisParameters.AccelerationEcoReduction.Value);
            }
        }

        /// <summary>
        /// Makes sure the node has a master drive and lets that drive's own atomizer import the
        /// drive data. A missing axis file, missing axis data or a null first tool motor ends the
        /// method before any drive is touched or any context key is added. ToolMotors must hold at
        /// least one entry for that check itself to succeed.
        /// </summary>
        private void CreateDrives(NextGenAxisElement nextGenAxis, int driveId, ContextInfo info)
        {
            if (nextGenAxis.AxisFile == null)
            {
                return;
            }

            if (nextGenAxis.AxisFile.AxisData == null)
            {
                return;
            }

            if (nextGenAxis.AxisFile.ToolMotors[0] == null)
            {
                return;
            }

            IDrive drive;
            // The drive number is always 1, so names take the form "Drive 1 - " followed by the
            // motor name.
            var driveNumber = 1;
            var driveName = "Drive " + driveNumber + " - " + this.GetMotorName(nextGenAxis.AxisFile.ToolMotors[0].TheMotorFile.MotorId);
            // In both back-to-model modes the existing master drive is reused, so the name built
            // above is only used when a new drive is created.
            if (MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel || MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel)
            {
                drive = this.KinematicNode.MasterDrive;
            }
            else
            {
                // A new drive is created in the object store under the built name, and it replaces
                // the node's master drive.
                drive = ObjectStoreConnector.Create<IDrive>(driveName);
                drive.DisplayName = driveName;
                this.KinematicNode.MasterDrive = drive;
            }

            // These keys join the values ImportMada already put into the same context, so the
            // drive atomizer sees axis identity and drive data together.
            info.Add("AxisData", nextGenAxis.AxisFile.AxisData);
            info.Add("DriveDelay", nextGenAxis.AxisFile.Delay);
            info.Add("DriveInversion", nextGenAxis.AxisFile.Inversion);
            // Falls back to the default mastering when the axis file has no explicit mastering
            // value.
            info.Add("DriveMastering", nextGenAxis.AxisFile.Mastering ?? nextGenAxis.AxisFile.MasteringDefault);
            // The tool motor choice depends on the drive, which is why the drive is resolved
            // before the context is filled.
            info.Add("ToolMotor", this.GetToolMotor(drive, nextGenAxis.AxisFile.ToolMotors));
            info.Add("DriveId", driveId);

            using (Logger.CreateBracket("DriveAtomizer.ImportMada"))
            {
            this.AtomizerFactory.GetAtomizer(drive).ImportMada(info);
        }
        }

        /// <summary>
        /// Reads one bit of a 32-bit field, with bit 0 as the lowest. For example, a field of 5
        /// (binary 101) gives true for index 0, false for index 1 and true for index 2. BitArray
        /// throws ArgumentOutOfRangeException for an index outside 0 to 31.
        /// </summary>
        private bool GetBreakTestActivatedValue(int bitfieldAxesActivated, int axisIndex)
        {
            var bitArray = new BitArray(new[] { bitfieldAxesActivated });
            return bitArray[axisIndex];
        }

        private string GetMotorName(string motorId)
        {
            // Without a default value provider the motor ID itself becomes part of the drive name.
            return this.driveDefaultValueProvider != null ? this.driveDefaultValueProvider.GetName(motorId) : motorId;
        }

        /// <summary>
        /// Chooses the tool motor that belongs to this drive. If there is no kinematic machine,
        /// controller, services factory, services object or coupling group, the first motor is
        /// returned. Otherwise the drives of all coupling group entries are flattened in order, and
        /// the drive's position in that list picks the motor: with entries holding [A, B] and [C],
        /// drive C has position 2 and gets toolMotors[2].
        /// </summary>
        private ToolMotor GetToolMotor(IDrive drive, IList<ToolMotor> toolMotors)
        {
            if (this.KinematicNode.KinematicMachine == null)
            {
                return toolMotors[0];
            }

            var deviceController = this.KinematicNode.KinematicMachine.Controller;
            if (deviceController == null || this.madaServicesFactory == null)
            {
                return toolMotors[0];
            }

            var madaServices = this.madaServicesFactory.GetMadaServices(deviceController);
            if (madaServices == null)
            {
                return toolMotors[0];
            }

            var couplingGroup = madaServices.GetCouplingGroup(this.KinematicNode);
            if (couplingGroup == null)
            {
                return toolMotors[0];
            }

            //identify our index inside the toolMotors list
            var index = couplingGroup.Drives.SelectMany(d => d.Drives).ToList().IndexOf(drive);

            //return the correct toolMotor
            return toolMotors[index];
        }

        /// <summary>
        /// Reads brake test settings from the axes file and the per-axis XML file. Activation comes
        /// from bit axisNumber - 1 of the axes file field, so axis 1 uses bit 0. The velocity
        /// starts at 2.0 and is replaced only when the axis file has a brake test element, while
        /// the travel angle is always 10.0 on this path.
        /// </summary>
        private double ImportBrakeTestFromXml(int axisNumber, out double travAngle, out bool brakeTestActivated)
        {
            var converter = new DriveIdentifierUtil();

            Logger.Debug("Brake test settings defined in axis files (since KSS 8.4).");
            var axisVelocity = 2.0;
            travAngle = 10.0;
            brakeTestActivated = this.GetBreakTestActivatedValue(this.krcAxesFile.Braketest.AxesActivated, axisNumber - 1);
            // The file name is the drive identifier for this axis and node, followed by ".xml".
            var fileName = converter.GetDriveIdentifier(axisNumber, this.KinematicNode) + ".xml";
            var axisFile = MadaFileLoader.GetFile<AxisFile>(fileName);
            if (axisFile?.BrakeTest != null)
            {
                axisVelocity = axisFile.BrakeTest.AxisVel;
                if (this.KinematicNode.KinematicMachine != null)
                {
                    if (axisNumber == 1)
                    {
                        //the safety factor is only serialized once for the whole robot
                        var safetyFactorStr = "1.05";
                        // The safety factor is kept as a string; "1.05" is used when the brake
                        // test element does not carry one.
                        if (axisFile.BrakeTest.SafetyFactor != null)
                        {
                            safetyFactorStr = axisFile.BrakeTest.SafetyFactor;
                        }
                        var kinematicMachineParameters =
                       this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(this.KinematicNode.KinematicMachine, MadaAtomizer.EnvironmentContext);
                        kinematicMachineParameters.BrakeTestMaxSafetyFactor.SetValue(MadaAtomizer.EnvironmentContext, safetyFactorStr);
                    }
                }
            }
            else
            {
                Logger.Debug("Skipped file '{0}' because {1}", fileName, axisFile == null ? "file does not exist" : "element for brake test does not exist");
            }

            return axisVelocity;
        }

        /// <summary>
        /// Picks the source of the brake test settings. Without a brake test element in the axes
        /// file, the ini file is used if present; with such an element, the XML path is used. When
        /// neither source applies, velocity and angle stay 0 and the test stays activated.
        /// </summary>
        private void ImportBrakeTestSettings(string axisName, IKinematicNodeParametersKrc parameters, int axisNumber)
        {
            var mdrBrakeTestIniFile = this.MadaFileLoader.GetFile<MdrBrakeTestIniFile>("mdrBrakeTest.ini");
            double axisVelocity = 0;
            double travAngle = 0;
            bool brakeTestActivated = true;  // per default we do brake test (also for extantions)
            if (this.krcAxesFile.Braketest == null)
            {
                if (mdrBrakeTestIniFile != null)
                {
                    Logger.Debug("Brake test settings defined in mdrBrakeTest.ini file (prev. KSS 8.4).");
                    // Uses bit axisNumber - 1 of the ini bitfield, the same bit numbering as the
                    // XML path.
                    brakeTestActivated = this.GetBreakTestActivatedValue(Convert.ToInt32(mdrBrakeTestIniFile.Document["Brake_Test"]["BitfieldAxesActivated"]), axisNumber - 1);
                    // The ini keys are a prefix plus the axis name, e.g. for axis name "A1" the
                    // keys "AxisVelA1" and "TravAngleA1". The invariant culture makes "2.5" parse
                    // as 2.5 whatever the system locale.
                    axisVelocity = Convert.ToDouble(mdrBrakeTestIniFile.Document["Brake_Test"]["AxisVel" + axisName], CultureInfo.InvariantCulture);
                    travAngle = Convert.ToDouble(mdrBrakeTestIniFile.Document["Brake_Test"]["TravAngle" + axisName], CultureInfo.InvariantCulture);
                }
            }
            else
            {
                axisVelocity = this.ImportBrakeTestFromXml(axisNumber, out travAngle, out brakeTestActivated);
            }

            parameters.BrakeTestAxisVel.SetValue(MadaAtomizer.EnvironmentContext, axisVelocity);
            parameters.BrakeTestTravAngle.SetValue(MadaAtomizer.EnvironmentContext, travAngle);

            // Activation is not written in the KrcBackToModel mode, so an existing value survives
            // there; WoVBackToModel still writes it.
            if (MadaAtomizer.EnvironmentContext.EnvironmentInfo != EnvironmentInfo.KrcBackToModel)
            {
                parameters.BrakeTestActivated.SetValue(MadaAtomizer.EnvironmentContext, brakeTestActivated);
            }
        }
        
        /// <summary>
        /// Stores the dynamic model content of the axis whose number matches and returns true. It
        /// returns false when AxisData.xml is absent or lacks the axis, which keeps ImportMada from
        /// setting UseDynamicModel.
        /// </summary>
        private bool ImportDynamicModelData(int axisNumber, IKinematicNodeParametersKrc nodeParameters)
        {
            var axisDataFile = this.MadaFileLoader.GetFile<AxisDataFile>("AxisData.xml");
            if (axisDataFile == null)
            {
                return false;
            }
            
            // The match is on the axis number, not on the zero-based axis index.
            var axis = axisDataFile.Axes.FirstOrDefault(a => a.Number.Equals(axisNumber));
            if (axis == null)
            {
                Logger.Warning("Did not find DynamicModel data for axis {0} in the AxisData.xml", axisNumber);
                return false;
            }

            nodeParameters.DynamicModelData.SetValue(MadaAtomizer.EnvironmentContext, axis.Content);
            
            return true;
        }

        /// <summary>
        /// Imports the first linked sensor; ImportMada calls this only when the list has exactly
        /// one entry. PositionTrackerRequired is always set to true here.
        /// </summary>
        private void ImportLinkedSensor(IKinematicNodeParametersKrc kinematicNodeParametersKrc, NextGenAxisElement nextGenAxis)
        {
            kinematicNodeParametersKrc.PositionTrackerRequired.SetValue(MadaAtomizer.EnvironmentContext, true);

            // ForwardMastering and DriveSide are written only when true, so a false flag leaves
            // any earlier value unchanged.
            if (nextGenAxis.AxisFile.LinkedSensors[0].ForwardMastering)
            {
            kinematicNodeParametersKrc.ForwardMastering.SetValue(MadaAtomizer.EnvironmentContext, nextGenAxis.AxisFile.LinkedSensors[0].ForwardMastering);
            }

            if (nextGenAxis.AxisFile.LinkedSensors[0].DriveSide)
            {
            kinematicNodeParametersKrc.DriveSide.SetValue(MadaAtomizer.EnvironmentContext, nextGenAxis.AxisFile.LinkedSensors[0].DriveSide);
            }

            // The sensor file name embeds the sensor ID; for example, ID 3 gives "Sensor3.xml".
            var sensorData = this.MadaFileLoader.GetFile<NGSensorFile>(string.Format("Sensor{0}.xml", nextGenAxis.AxisFile.LinkedSensors[0].ID));
            kinematicNodeParametersKrc.SensorSimulation.SetValue(MadaAtomizer.EnvironmentContext, sensorData.SensorSimulation);
            // The encoder values are copied field by field into the KrcTypes representation before
            // being stored.
            var encoderData = new KrcTypes.EncoderData
            {
                Available = sensorData.EncoderData.Available,
                Offset = sensorData.EncoderData.Offset,
                RatioMotorEncoder = sensorData.EncoderData.RatioMotorEncoder,
                IsLinear = sensorData.EncoderData.IsLinear
            };

            kinematicNodeParametersKrc.EncoderData.SetValue(MadaAtomizer.EnvironmentContext, encoderData);
        }

        /// <summary>
        /// Copies one axis's machine data into the node parameters. Values common to all axes come
        /// first. Axis numbers 1 to 6 then get simulation, jogging, mastering sequence and gear
        /// torque, while higher axis numbers get asynchronous motion settings. Home positions,
        /// workspace ranges and spindle parameters follow for every axis.
        /// </summary>
        private void ImportMachineDataFile(int axisNumber, IKinematicNodeParametersKrc kinematicNodeParametersKrc, int axisCount, int axisIndex)
        {
            //do not import machineData Parameters in case of a virtual interpolator.
            if (kinematicNodeParametersKrc.Interpolator.Exists && kinematicNodeParametersKrc.Interpolator.Value != "KRC" && !kinematicNodeParametersKrc.EmiInterfaceEnabled.Value)
            {
                // A node whose Interpolator exists with a value other than "KRC" keeps its
                // settings unless EmiInterfaceEnabled is true; a node without an Interpolator
                // value goes on to the import.
                return;
            }

            var machineDatModel = this.datModelProvider.GetModel<IMachineDatModel>();
            var machineDatAxisParameters = machineDatModel.GetParametersForAxis(axisNumber);
            // After this write, a later import of the same node passes the interpolator check
            // above.
            kinematicNodeParametersKrc.Interpolator.SetValue(MadaAtomizer.EnvironmentContext, "KRC");
            // For example, with 7 axes, index 6 is the last axis. It matters only for the Landalia
            // grouping of AxisType below.
            var isLastAxis = axisIndex == axisCount - 1;

            kinematicNodeParametersKrc.AxisType.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AxisType);
            kinematicNodeParametersKrc.AdjustmentVelocity.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.MasteringVelocity);
            kinematicNodeParametersKrc.MaximumAdjustmentDistance.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.MaximumMasteringDistance);
            kinematicNodeParametersKrc.StandstillVelocityTolerance.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.StandstillDetectionVelTolerance);

            kinematicNodeParametersKrc.PositioningTime.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.PositioningTime);
            kinematicNodeParametersKrc.VelocityCpInT1.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.VelCpt1Ma);
            kinematicNodeParametersKrc.VelMotMon.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.VelMotMon);
            kinematicNodeParametersKrc.RotationSpeedLimit.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.CommandRationalSpeedLimit);
            kinematicNodeParametersKrc.JerkMa.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.JerkMa);
            kinematicNodeParametersKrc.StepDistance.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AxisSpecificIncrement);
            kinematicNodeParametersKrc.AxisJerk.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AxisJerk);
            kinematicNodeParametersKrc.MotorAxisGearRatio.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.MotorAxisGearRatio);
            kinematicNodeParametersKrc.RedAccAxc.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AxialAccelerationReductionFactor);
            kinematicNodeParametersKrc.RedAccEmx.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.RedAccEmx);
            kinematicNodeParametersKrc.ReducedAccelerationOverride.SetValue(
                MadaAtomizer.EnvironmentContext,
                machineDatAxisParameters.AccelerationRampReductionFactor);
            kinematicNodeParametersKrc.RedVelAxc.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AxialVelocityReductionFactor);
            kinematicNodeParametersKrc.ApoDistancePtp.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.MaximumApproximationDistance);
            kinematicNodeParametersKrc.PositioningWindow.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.PositioningWindow);
            kinematicNodeParametersKrc.NominalVelocity.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.NominalMotorVelocity);
            kinematicNodeParametersKrc.Mames.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.Mame);
            kinematicNodeParametersKrc.SoftwareBoundLower.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.NegativeSoftEndSwitch);
            kinematicNodeParametersKrc.SoftwareBoundUpper.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.PositiveSoftEndSwitch);
            kinematicNodeParametersKrc.AxisDirection.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.RotationDirection);
            kinematicNodeParametersKrc.MasteringDirection.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.CalibrationDirection);
            SetEcoLevelReduction(kinematicNodeParametersKrc, machineDatAxisParameters);

            // Grouping metadata is added only in the Undefined and WorkVisual environments, so
            // back-to-model imports leave the metadata as it is.
            if (MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.Undefined ||
                MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WorkVisual)
            {
                kinematicNodeParametersKrc.Interpolator.AddMetaData("ViewModelType", "InterpolatorParameterViewModel");
                kinematicNodeParametersKrc.MotorAxisGearRatio.AddMetaData("Group", "AxisParameters");
                kinematicNodeParametersKrc.SoftwareBoundLower.AddMetaData("Group", "AxisParameters");
                kinematicNodeParametersKrc.SoftwareBoundUpper.AddMetaData("Group", "AxisParameters");
                kinematicNodeParametersKrc.RedAccEmx.AddMetaData("Group", "AccelerationParameters");
                kinematicNodeParametersKrc.RedAccAxc.AddMetaData("Group", "AccelerationParameters");
                kinematicNodeParametersKrc.ReducedAccelerationOverride.AddMetaData("Group", "AccelerationParameters");
                kinematicNodeParametersKrc.Mames.AddMetaData("Group", "AxisParameters");
                kinematicNodeParametersKrc.AxisDirection.AddMetaData("Group", "AxisParameters");

                // AxisType is grouped only for the last axis of a node whose IsLandalia flag is
                // set.
                if (this.IsLandalia && isLastAxis)
                {
                    kinematicNodeParametersKrc.AxisType.AddMetaData("Group", "AxisParameters");
                }
            }

            if (axisNumber <= 6)
            {
                // The EmergencyStopGearTorque is only imported for Robot axis (not extension axis).
                kinematicNodeParametersKrc.InterpolatorSimulation.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AxisIsSimulated);
                var joggingPossible = machineDatAxisParameters.JoggingPossible;
                kinematicNodeParametersKrc.JoggingPossible.SetValue(MadaAtomizer.EnvironmentContext, joggingPossible);
                this.SetMasteringSequence(axisNumber, kinematicNodeParametersKrc, machineDatAxisParameters);

                if (this.robCorFile != null)
                {
                    // The gear torque is read from the array variable at position axisNumber, and
                    // only when the robcor file was loaded in the constructor.
                    kinematicNodeParametersKrc.EmergencyStopGearTorque.SetValue(MadaAtomizer.EnvironmentContext, this.robCorFile.Data.GetVariable<KrlArrayClass<KrlRealClass>>("$EMSTOP_GEARTORQ")[axisNumber].Value);
                }
            }
            else // Import extax asynch motion parameters
            {
                // These settings apply only to axis numbers above 6; robot axes never get
                // MoveAsynchronously or AsyncT1Fast from this method.
                kinematicNodeParametersKrc.MoveAsynchronously.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.ExtAxisOnlyBeMovedAsynchron);
                kinematicNodeParametersKrc.AsyncT1Fast.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.AsyncT1Fast);
            }

            this.SetHomePositions(kinematicNodeParametersKrc, machineDatAxisParameters.HomePositions, machineDatAxisParameters.HomePositionTolerances);
            this.SetWorkspaceRanges(kinematicNodeParametersKrc, machineDatAxisParameters.WorkspacePositivePositions, machineDatAxisParameters.WorkspaceNegativePositions);
            kinematicNodeParametersKrc.SpinParameters.SetValue(MadaAtomizer.EnvironmentContext, machineDatAxisParameters.SpindelParameters);
        }

        /// <summary>
        /// Clears any existing sequence, then writes the sequence only when it differs from the
        /// axis number. For example, axis 3 with sequence 3 gets no value, while axis 3 with
        /// sequence 1 stores 1.
        /// </summary>
        private void SetMasteringSequence(int axisNumber, IKinematicNodeParametersKrc kinematicNodeParametersKrc, IMachineDatAxisParameters machineDatAxisParameters)
        {
            var masteringSequence = machineDatAxisParameters.MasteringSequence;

            if (kinematicNodeParametersKrc.MasteringSequence.Exists)
            {
                // We have to remove the old value to be able to set a new one for back to model scenario.
                kinematicNodeParametersKrc.MasteringSequence.Remove();
            }

            // Import mastering sequence only, if the axis is not where it is by default.
            if (masteringSequence != axisNumber)
            {
            kinematicNodeParametersKrc.MasteringSequence.SetValue(MadaAtomizer.EnvironmentContext, masteringSequence);
            }
        }

        /// <summary>
        /// Stores the drive technology ramp stop group when it differs from the node's coupling
        /// group, using a coupling group of 1 when no services factory exists. With coupling group
        /// 1, a ramp stop group of 2 is written, while a group of 1 is written only if the property
        /// still exists after the removal below.
        /// </summary>
        private void ImportRampStopGroup(IKinematicNodeParametersKrc kinematicNodeParametersKrc, NextGenAxisElement nextGenAxis)
        {
            // Only set by WV during ImportMada or by LandaLia during the transformation of KRC Classic MADAs to WV MADAs (Back to model).
            if (MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.Undefined)
            {
                return;
            }

            var couplingGroup = 1;

            // madaServicesFactory is null for in WV tests and in one LANDALIA workspace test.
            if (this.madaServicesFactory != null)
            {
                // Asks the node's services for the ramp stop group the node currently belongs to.
                couplingGroup = this.madaServicesFactory.GetMadaServices(MadaAtomizer.EnvironmentContext).GetKinematicNodeService(this.KinematicNode).GetRampStopGroup();
            }

            if (kinematicNodeParametersKrc.RampStopGroup.Exists)
            {
                // We have to remove the old value to be able to set a new one for back to model cenario. Its the same as for the MasteringSequence.
                kinematicNodeParametersKrc.RampStopGroup.Remove();
            }

            // Import RampStopGroup only, if a new one is needed.
            if (kinematicNodeParametersKrc.RampStopGroup.Exists || nextGenAxis.RampStopGroup != couplingGroup)
            {
            kinematicNodeParametersKrc.RampStopGroup.SetValue(MadaAtomizer.EnvironmentContext, nextGenAxis.RampStopGroup);
        }
        }

        /// <summary>
        /// Used by SetWorkspaceRanges; true for both back-to-model modes.
        /// </summary>
        private bool IsBackToModel()
        {
            return MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel
                || MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel;
        }

        private void SetAccessRightsForThisKinematicNode()
        {
            // The three node-level calls are identical in both branches, and SmartHMI gets the
            // same properties entry either way, so IsLandalia only changes the properties entries
            // of the other two tools.
            using (Logger.CreateBracket("SetAccessRightsForKinematicNode"))
            {
                // set node access
                if (this.IsLandalia)
                {
                    // landalia: smart hmi all
                    this.AccessRightsManager.SetAccessRightsForTool(
                        this.KinematicNode, KnownTools.SmartHMI, AccessRightEntry.FullAccess, AccessRights.Select | AccessRights.Fixate);

                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, KnownTools.WorkVisual, AccessRightEntry.FullAccess, AccessRights.Select | AccessRights.Fixate);

                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, KnownTools.CatalogEditor, AccessRightEntry.FullAccess, AccessRights.Write);

                    // landalia: properties are read only
                    this.AccessRightsManager
                        .SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, KnownTools.SmartHMI, AccessRights.Read, AccessRights.None);
                    this.AccessRightsManager
                        .SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, KnownTools.WorkVisual, AccessRights.Read, AccessRights.None);
                    this.AccessRightsManager
                        .SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, KnownTools.CatalogEditor, AccessRights.Read, AccessRights.None);
                }
                else
                {
                    // default accessrights for all nodes
                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, KnownTools.SmartHMI, AccessRightEntry.FullAccess, AccessRights.Select | AccessRights.Fixate);
                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, KnownTools.WorkVisual, AccessRightEntry.FullAccess, AccessRights.Select | AccessRights.Fixate);
                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode, KnownTools.CatalogEditor, AccessRightEntry.FullAccess, AccessRights.Write);

                    // -> visible in WV, but not editable
                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, KnownTools.SmartHMI, AccessRights.Read, AccessRights.None);
                    // Here WorkVisual and the catalog editor are denied write and execute on the
                    // properties, while the Landalia branch above only grants read.
                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, KnownTools.WorkVisual, AccessRights.None, AccessRights.Write | AccessRights.Execute);
                    this.AccessRightsManager.SetAccessRightsForTool(this.KinematicNode.PropertiesRoot, KnownTools.CatalogEditor, AccessRights.None, AccessRights.Write | AccessRights.Execute);
                }
            }
        }

        /// <summary>
        /// Writes six home positions with their tolerances, so both arrays need at least six
        /// entries. In the back-to-model modes an entry that already exists at the same index is
        /// reused and only missing ones are appended; otherwise a new entry is appended on every
        /// pass.
        /// </summary>
        private void SetHomePositions(IKinematicNodeParametersKrc kinematicNodeParametersKrc, double[] homePositions, double[] homePositionsTolerances)
        {
            for (var index = 0; index < 6; ++index)
            {
                // update Properties in case of reimport. not the whole universe is imported, only single params
                // if these params do not found, create them
                IAxisHomePosition homePosition;

                if (MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel ||
                    MadaAtomizer.EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel)
                {
                    homePosition = kinematicNodeParametersKrc.HomePositions.Count <= index
                        ? kinematicNodeParametersKrc.HomePositions.AddNew()
                        : kinematicNodeParametersKrc.HomePositions[index];
                }
                else
                {
                    homePosition = kinematicNodeParametersKrc.HomePositions.AddNew();
                }

                // give the list the expected access rights
                this.AccessRightsManager.SetAccessRightsForTools(
                    kinematicNodeParametersKrc.HomePositions.GetListNode(), MadaAtomizer.WovAndCatalogEditorWriteAccess);

                // Both AddNew and the indexer go through this check, so a lookup that yields
                // nothing stops the import with the index in the message.
                if (homePosition == null)
                {
                    throw new InvalidOperationException(string.Format(
                        "The expected home position {0} of KinematicNode {1} could not be found", index, kinematicNodeParametersKrc));
                }

                // Positions and tolerances share the index, so entry 0 of each array goes to the
                // first home position.
                homePosition.Position.SetValue(MadaAtomizer.EnvironmentContext, homePositions[index]);
                homePosition.Tolerance.SetValue(MadaAtomizer.EnvironmentContext, homePositionsTolerances[index]);
            }
        }

        /// <summary>
        /// Writes one workspace range per entry of the positive array; the negative array is read
        /// at the same indexes and must be at least as long. Outside back-to-model, a pair whose
        /// values both lie within 1e-8 of zero is skipped, so no range is created for an unused
        /// workspace.
        /// </summary>
        private void SetWorkspaceRanges(IKinematicNodeParametersKrc kinematicNodeParametersKrc, double[] positivePositions, double[] negativePositions)
        {
            var isBackToModel = this.IsBackToModel();
            for (var index = 0; index < positivePositions.Length; ++index)
            {
                var positive = positivePositions[index];
                var negative = negativePositions[index];
                if (isBackToModel || Math.Abs(positive) > 1e-8 || Math.Abs(negative) > 1e-8)
                {
                    // Workspace numbers are one-based: index 0 becomes workspace 1, which is found
                    // by its WorkspaceNumber or else added as "Workspace1".
                    var workspaceNumber = index + 1;

                    // Update value, if already exists in KinematicNode and Property.
                    var workspaceRange = kinematicNodeParametersKrc.WorkspaceRanges.FirstOrDefault(w => w.WorkspaceNumber.Exists && w.WorkspaceNumber.Value == workspaceNumber) ??
                        kinematicNodeParametersKrc.WorkspaceRanges.AddNew("Workspace" + workspaceNumber);
                    workspaceRange.Positive.Value = positive;
                    workspaceRange.Negative.Value = negative;
                    // WorkspaceNumber is set on every written range, so a range added here is
                    // found by the lookup above on the next import instead of being added again.
                    workspaceRange.WorkspaceNumber.Value = workspaceNumber;
                }
            }
        }
    }
}
