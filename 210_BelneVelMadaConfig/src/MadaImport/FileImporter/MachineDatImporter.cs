/*
 * Copies the external-axis values of the KRL $machine.dat file into the kinematic model and checks
 * that the model matches the file. Import walks every node of every drive channel, writes that
 * node's axis data with ReadValues and groups the nodes by their kinematic machine. Unless
 * ForceImport is set, it then compares the number and names of the machines with $EX_KIN and the
 * $ETn_NAME variables. After that it sets the root frame, then each machine's axis offsets, flange
 * and measuring pin. GetVariables fills the Krl fields and the extMachines list, so it must have
 * run before Import reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.Common;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.MadaConfig.CodeGeneration;
using Frame = BelneVel.Atoms.Kinematic.Frame;

namespace BelneVel.MadaConfig.MadaImport.FileImporter
{
    /// <summary>
    /// Importer for $machine.dat file
    /// </summary>
    public class MachineDatImporter : DatFileImporter
    {
        #region Fields

        /// <summary>
        /// The $ET1_AX to $ET6_AX structs, in that order; a struct's position plus one is the
        /// external kinematic index that GetExternalKinIndex returns and that builds names such as
        /// $ET2_NAME.
        /// </summary>
        private readonly List<KrlStructClass> extMachines = new List<KrlStructClass>();
        /// <summary>
        /// Machines in the order their first node is met; every entry is also a key of
        /// nodeDictionary, so the two always hold the same machines.
        /// </summary>
        private readonly List<IKinematicMachine> machines = new List<IKinematicMachine>();

        /// <summary>
        /// The nodes of each machine, in the order they appear across the drive channels;
        /// GetExternalKinIndex and ImportTransformations both read it.
        /// </summary>
        private readonly Dictionary<IKinematicMachine, List<IKinematicNodeWrapper>> nodeDictionary =
            new Dictionary<IKinematicMachine, List<IKinematicNodeWrapper>>();

        private readonly IEnumerable<DriveChannel> axisList;
        private readonly IKinematicRelationsResolver kinematicRelationsResolver;
        /// <summary>
        /// Supplies AxesCount, which offsets node axis indexes into the $machine.dat arrays, and
        /// the robot's KinematicMachine, used for root frames and kinematic relation checks.
        /// </summary>
        private readonly IKinematicMachineInformationProvider robotInformationProvider;

        #region Variables

        /// <summary>
        /// Each field below holds one $machine.dat variable read by GetVariables; most per-axis
        /// arrays are indexed by robot axis count plus node AxisIndex, so with six robot axes
        /// AxisIndex 1 reads element 7.
        /// </summary>
        private KrlArrayClass<KrlRealClass> apoDisPtp;
        private KrlArrayClass<KrlIntegerClass> axisDir;
        private KrlArrayClass<KrlRealClass> axisJerk;
        private KrlArrayClass<KrlIntegerClass> axisTypes;
        private KrlArrayClass<KrlRealClass> emtMax;
        private KrlFrameClass erSysRoot;
        private KrlStructClass et1Ax;
        private KrlStructClass et2Ax;
        private KrlStructClass et3Ax;
        private KrlStructClass et4Ax;
        private KrlStructClass et5Ax;
        private KrlStructClass et6Ax;
        private KrlStructClass externalKin;
        private KrlArrayClass<KrlRealClass> inPosMa;
        private KrlArrayClass<KrlRealClass> incExtAx;
        private KrlE6AxisClass jerkMaAx;
        private KrlArrayClass<KrlRealClass> mames;
        private KrlArrayClass<KrlStructClass> ratMotAx;
        private KrlArrayClass<KrlIntegerClass> redAccAxc;
        private KrlArrayClass<KrlIntegerClass> redAccEmx;
        private KrlArrayClass<KrlIntegerClass> redAccOv;
        private KrlArrayClass<KrlIntegerClass> redVelAxc;
        private KrlFrameClass robRoot;
        private KrlArrayClass<KrlRealClass> softNEnd;
        private KrlArrayClass<KrlRealClass> softPEnd;
        private KrlArrayClass<KrlRealClass> velAxJus;
        private KrlArrayClass<KrlRealClass> velAxisMa;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="deviceController">
        ///     Device controller
        /// </param>
        /// <param name="serviceProvider">
        ///     Service provider of global localization container
        /// </param>
        /// <param name="robotInformationProvider">
        ///     Robot information provider
        /// </param>
        /// <param name="axisList">
        ///     Axis (Node) list out of external drive channels
        /// </param>
        public MachineDatImporter(IDeviceController deviceController, IServiceProvider serviceProvider, IKinematicMachineInformationProvider robotInformationProvider, IEnumerable<DriveChannel> axisList)
            : base(deviceController, serviceProvider, axisList)
        {
            this.robotInformationProvider = robotInformationProvider;
            this.axisList = axisList;
            // The file to import is always the configured $machine.dat path, whatever the caller
            // passes.
            TargetFile = FilePathProvider.GetPath(ConfigFiles.MachineDat);
            // The resolver comes from the service provider with "as", so it is null when no such
            // service is registered; ValidateImport and ImportTransformations call it.
            kinematicRelationsResolver = serviceProvider.GetService(typeof(IKinematicRelationsResolver)) as IKinematicRelationsResolver;
        }

        /// <summary>
        /// When true, ValidateImport returns at once, so neither the machine count nor the names
        /// are checked before the frames are written.
        /// </summary>
        public bool ForceImport { get; set; }

        #endregion

        #region Public members

        /// <summary>
        /// Import external kinematics from robot (MachineData 1-6) information
        /// </summary>
        public override void Import()
        {
            foreach (DriveChannel axis in axisList)
            {
                foreach (IKinematicNodeWrapper node in axis)
                {
                    // Machine data is written for each node as it is met, before any validation,
                    // so these values stay in the nodes even if ValidateImport later throws.
                    ReadValues(node);
                    IKinematicMachine machine = node.KinematicNode.KinematicMachine;
                    // The first node seen for a machine creates its list; later nodes of the same
                    // machine, even from another drive channel, join that list.
                    if (!machines.Contains(machine))
                    {
                        machines.Add(machine);
                        nodeDictionary.Add(machine, new List<IKinematicNodeWrapper>());
                    }

                    nodeDictionary[machine].Add(node);
                }
            }

            // Validation needs the grouped machines and runs before any frame or display name is
            // changed.
            ValidateImport();

            // Root frames are set before the per-axis offsets; the two touch different geometric
            // states.
            ImportRootFrames();

            ImportTransformations();
        }

        #endregion

        #region  Helpers

        /// <summary>
        /// Converts from node informations to external machine number which is used in the external kin struct
        /// </summary>
        /// <param name="kinematicMachine">Kinematic machine</param>
        internal int GetExternalKinIndex(IKinematicMachine kinematicMachine)
        {
            // Counts one-based through extMachines, so the result is 1 to 6 for a match.
            int index = 1;
            foreach (KrlStructClass machine in extMachines)
            {
                KrlEnumerationClass tr1 = machine["TR_A1"] as KrlEnumerationClass;
                KrlEnumerationClass tr2 = machine["TR_A2"] as KrlEnumerationClass;
                KrlEnumerationClass tr3 = machine["TR_A3"] as KrlEnumerationClass;
                // The machine must have been met in Import: the dictionary indexer throws for an
                // unknown key.
                foreach (IKinematicNodeWrapper wrapper in nodeDictionary[kinematicMachine])
                {
                    string trAx1String = tr1.Value.GetString();
                    int wrapperAxisIndex = wrapper.AxisIndex;
                    
                    // The match is a substring test of the axis index digits in the TR_A1 to TR_A3
                    // enumeration text. If the second struct's TR_A2 text contains "3" and the
                    // machine has a node with AxisIndex 3, the method returns 2.
                    if (trAx1String.Contains(wrapperAxisIndex.ToString()))
                    {
                        return index;
                    }

                    if (tr2.Value.GetString().Contains(wrapper.AxisIndex.ToString()))
                    {
                        return index;
                    }

                    if (tr3.Value.GetString().Contains(wrapper.AxisIndex.ToString()))
                    {
                        return index;
                    }
                }

                index++;
            }

            // With no match the result is 1, the same as a machine found in the first struct.
            return 1;
        }

        /// <summary>
        /// Validates if imported machine names are same as dat file name
        /// </summary>
        /// <param name="kinematicMachines">
        /// List of kinematic machines
        /// </param>
        /// <param name="krlDatModel">Krl dat model object</param>
        internal void ValidateImport(IEnumerable<IKinematicMachine> kinematicMachines, IKrlDatModel krlDatModel)
        {
            foreach (IKinematicMachine machine in kinematicMachines)
            {
                // The index chosen by axis membership selects which $ETn_NAME the machine's name
                // is compared with.
                int externalKinIndex = GetExternalKinIndex(machine);

                string nameInMadaDat =  krlDatModel.GetVariable<KrlCharArrayClass>($"$ET{externalKinIndex}_NAME").GetString();
                string machineName = machine.DisplayName;
                string shortened = machine.DisplayName;
                // Names longer than 20 characters are cut to 20 and then trimmed, and a warning is
                // logged. A 25-character name is compared by its first 20 characters without
                // trailing spaces. Shorter names are compared untrimmed.
                if (shortened.Length > 20)
                {
                    shortened = machine.DisplayName.Substring(0, 20).Trim();
                    MessageLogger.WriteWarning("General", "MachineNameChanged", null, machineName, shortened);
                }

                // The comparison is exact and case-sensitive, and the first mismatch aborts the
                // import with the name found in the file.
                if (!nameInMadaDat.Equals(shortened))
                {
                    throw new MadaConfigImportException("MachineNamesDifferent", nameInMadaDat);
                }
            }
        }
        
        /// <summary>
        /// Get variables from dat file
        /// </summary>
        protected override void GetVariables()
        {
            axisTypes = DatFile.GetVariable<KrlArrayClass<KrlIntegerClass>>(@"$AXIS_TYPE");
            mames = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$MAMES");
            ratMotAx = DatFile.GetVariable<KrlArrayClass<KrlStructClass>>("$RAT_MOT_AX");
            velAxisMa = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$VEL_AXIS_MA");
            redVelAxc = DatFile.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_VEL_AXC");
            redAccAxc = DatFile.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_AXC");
            redAccOv = DatFile.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_OV");
            redAccEmx = DatFile.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_EMX");
            velAxJus = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$VEL_AX_JUS");
            emtMax = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$L_EMT_MAX");
            apoDisPtp = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$APO_DIS_PTP");

            // $JERK_MA is optional here: if it is missing, jerkMaAx stays null and GetJerkMa
            // writes nothing.
            KrlStructClass jerkMa = DatFile.GetVariable<KrlStructClass>("$JERK_MA");
            if (jerkMa != null)
            {
                jerkMaAx = jerkMa.StructInternals["AX"] as KrlE6AxisClass;
            }

            inPosMa = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$IN_POS_MA");
            axisDir = DatFile.GetVariable<KrlArrayClass<KrlIntegerClass>>("$AXIS_DIR");
            incExtAx = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$INC_EXTAX");
            axisJerk = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$AXIS_JERK");

            externalKin = DatFile.GetVariable<KrlStructClass>(@"$EX_KIN");
            softPEnd = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>(@"$SOFTP_END");
            softNEnd = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>(@"$SOFTN_END");
            erSysRoot = DatFile.GetVariable<KrlFrameClass>(@"$ERSYSROOT");
            robRoot = DatFile.GetVariable<KrlFrameClass>(@"$ROBROOT");

            et1Ax = DatFile.GetVariable<KrlStructClass>(@"$ET1_AX");
            et2Ax = DatFile.GetVariable<KrlStructClass>(@"$ET2_AX");
            et3Ax = DatFile.GetVariable<KrlStructClass>(@"$ET3_AX");
            et4Ax = DatFile.GetVariable<KrlStructClass>(@"$ET4_AX");
            et5Ax = DatFile.GetVariable<KrlStructClass>(@"$ET5_AX");
            et6Ax = DatFile.GetVariable<KrlStructClass>(@"$ET6_AX");

            // The order of these adds fixes the external kinematic index; the six entries are
            // added even when a lookup returned null.
            extMachines.Add(et1Ax);
            extMachines.Add(et2Ax);
            extMachines.Add(et3Ax);
            extMachines.Add(et4Ax);
            extMachines.Add(et5Ax);
            extMachines.Add(et6Ax);
        }

        /// <summary>
        /// Get external kinematic count from $ex_kin struct
        /// </summary>
        private int GetExKinCount()
        {
            // With no $EX_KIN variable the count is 0, so validation passes only if no base or
            // root kinematics are active.
            if (externalKin == null)
            {
                return 0;
            }

            int exKinCount = 0;
            // Every one of ET1 to ET6 must be an enumeration member; one that is missing or of
            // another type aborts with an exception rather than being skipped.
            for (int index = 1; index <= 6; index++)
            {
                KrlEnumerationClass tr = externalKin[$"ET{index}"] as KrlEnumerationClass;
                if (tr == null)
                {
                    throw new MadaConfigException(@"Invalid number of external kinematic in $machine.dat");
                }

                // Any value other than NONE, in any letter case, counts as a configured external
                // kinematic.
                if (!tr.Value.GetString().Equals(@"NONE", StringComparison.InvariantCultureIgnoreCase))
                {
                    exKinCount++;
                }
            }

            return exKinCount;
        }

        /// <summary>
        /// Gets Jerk_Ma value.
        /// </summary>
        /// <param name="kinematicNodeWrapper">
        /// The kinematic node wrapper.
        /// </param>
        private void GetJerkMa(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // First we get the jerk_ma parameter of the axis.
            IMadaParameter jerkMa = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(
            kinematicNodeWrapper.KinematicNode.Joint.MachineData,
            "JerkMa");
            // Only external axis numbers 7 to 12 are handled, mapped to E1 to E6 of $JERK_MA.AX.
            // With six robot axes, AxisIndex 2 gives 8 and reads E2. With four robot axes the same
            // node gives 6 and nothing is written.
            int externalAxisNumber = kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount;

            // Then we write the corresponding jerk_ma value.
            if (jerkMa != null && jerkMaAx != null)
            {
                if (externalAxisNumber == 7)
                {
                    jerkMa.ParameterValue = jerkMaAx.E1.ToString();
                }

                if (externalAxisNumber == 8)
                {
                    jerkMa.ParameterValue = jerkMaAx.E2.ToString();
                }

                if (externalAxisNumber == 9)
                {
                    jerkMa.ParameterValue = jerkMaAx.E3.ToString();
                }

                if (externalAxisNumber == 10)
                {
                    jerkMa.ParameterValue = jerkMaAx.E4.ToString();
                }

                if (externalAxisNumber == 11)
                {
                    jerkMa.ParameterValue = jerkMaAx.E5.ToString();
                }

                if (externalAxisNumber == 12)
                {
                    jerkMa.ParameterValue = jerkMaAx.E6.ToString();
                }
            }
        }

        private void ImportFlangeAndMeasurementPin(IKinematicMachine machine, int externalKinIndex)
        {
            // Offsets are set only when the machine has exactly one end node; otherwise its frames
            // are left unchanged.
            var endNode = machine.GetEndNodes();
            if (endNode.Count() == 1)
            {
                foreach (IGeometricFrame geometricFrame in endNode[0].GeometricFrames)
                {
                    // Frames are chosen by a case-insensitive substring of their display name, so
                    // one frame can match both tests; then the measuring pin offset is written
                    // last and wins.
                    if (geometricFrame.DisplayName.ToLowerInvariant().Contains("flange") || geometricFrame.DisplayName.ToLowerInvariant().Contains("flansch"))
                    {
                        // A missing $ETn_TFLA3 leaves the frame's offset as it was.
                        KrlFrameClass tflange = DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_TFLA3");
                        if (tflange != null)
                        {

                            geometricFrame.Offset = new Frame(
                                tflange.X,
                                tflange.Y,
                                tflange.Z,
                                tflange.A,
                                tflange.B,
                                tflange.C);
                        }
                    }

                    if (geometricFrame.DisplayName.ToLowerInvariant().Contains("measure") || geometricFrame.DisplayName.ToLowerInvariant().Contains("messpin"))
                    {
                        // A missing $ETn_TPINFL likewise leaves the offset as it was.
                        KrlFrameClass messpin = DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_TPINFL");
                        if (messpin != null)
                        {

                            geometricFrame.Offset = new Frame(
                                messpin.X,
                                messpin.Y,
                                messpin.Z,
                                messpin.A,
                                messpin.B,
                                messpin.C);
                        }
                    }
                }
            }
        }

        private void ImportRootFrames()
        {
            if (robotInformationProvider == null)
            {
                return;
            }

            // If no kinematic sits between the world and the robot, $ROBROOT goes onto the robot's
            // first geometric state. Otherwise $ERSYSROOT goes onto that first kinematic's first
            // geometric state, so only one of the two variables is applied.
            IKinematicMachine firstKinematicInRobot = robotInformationProvider.KinematicMachine.GetFirstKinematicBetweenWorldAnd();
            if (firstKinematicInRobot == null)
            {
                robotInformationProvider.KinematicMachine.GeometricStates[0].Offset = new Frame(robRoot.X, robRoot.Y, robRoot.Z, robRoot.A, robRoot.B, robRoot.C);
            }
            else
            {
                firstKinematicInRobot.GeometricStates[0].Offset = new Frame(erSysRoot.X, erSysRoot.Y, erSysRoot.Z, erSysRoot.A, erSysRoot.B, erSysRoot.C);
            }
        }

        private void ImportTransformations()
        {
            foreach (IKinematicMachine machine in machines)
            {
                // The index is resolved before the tool check, so even a skipped tool kinematic
                // must be in nodeDictionary.
                int externalKinIndex = GetExternalKinIndex(machine);
                
                // Tool kinematics keep their name, axis offsets and flange untouched.
                if (kinematicRelationsResolver.IsToolKinematic(robotInformationProvider.KinematicMachine, machine))
                {
                    continue;
                }

                // The model's display name is overwritten with the name from the file, which
                // validation has matched to the possibly shortened model name.
                machine.DisplayName = DatFile.GetVariable<KrlCharArrayClass>("$ET" + externalKinIndex + "_NAME").GetString();

                foreach (IKinematicNodeWrapper kinematicNodeWrapper in nodeDictionary[machine])
                {
                    const string TA1KR = "TA1KR";
                    const string TA2A1 = "TA2A1";
                    const string TA3A2 = "TA3A2";
                    // Nodes whose InternalAxisIndex is not 1, 2 or 3 keep this default-built
                    // frame, and it is still written as their offset below.
                    KrlFrameClass geffFrame = new KrlFrameClass();
                    switch (kinematicNodeWrapper.InternalAxisIndex)
                    {
                        case 1:
                            // The first internal axis takes the offset of $ETn_TA1KR, the second
                            // $ETn_TA2A1 and the third $ETn_TA3A2, with n from
                            // GetExternalKinIndex.
                            geffFrame = DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_" + TA1KR);
                            break;
                        case 2:
                            geffFrame =
                                DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_" + TA2A1);
                            break;
                        case 3:
                            geffFrame =
                                DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_" + TA3A2);
                            break;
                        default:
                            break;
                    }

                    Frame axisFrame = new Frame
                    {
                        X = geffFrame.X,
                        Y = geffFrame.Y,
                        Z = geffFrame.Z,
                        A = geffFrame.A,
                        B = geffFrame.B,
                        C = geffFrame.C
                    };
                    // Only the first geometric state of the node receives the offset.
                    kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset = axisFrame;
                }

                // Flange and measuring pin are set after all of the machine's axes, using the same
                // external kinematic index.
                ImportFlangeAndMeasurementPin(machine, externalKinIndex);
            }
        }

        /// <summary>
        /// Reads stored values from $machine.dat into the machine data of the node.
        /// </summary>
        /// <param name="kinematicNodeWrapper">
        /// The kinematic node wrapper.
        /// </param>
        private void ReadValues(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // External axis number is the node's index after the robot axes; it selects the array
            // element for every variable below except $INC_EXTAX.
            int externalAxisNumber = kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount;
            var info = kinematicNodeWrapper.KinematicNode.Joint;
            
            // Enum.Parse takes the integer's text, so the $AXIS_TYPE entry must be a defined
            // numeric value or name of AxisTypeEnum. Otherwise it throws and the whole import
            // stops.
            info.AxisType = (AxisTypeEnum) Enum.Parse(typeof (AxisTypeEnum), axisTypes[externalAxisNumber].GetValue().ToString());
            SetMadaParameter(info.MachineData, "Mames", mames[externalAxisNumber].GetValue());
            // The gear ratio is stored as the text numerator, slash, denominator; N=3 and D=1 give
            // "3/1".
            SetMadaParameter(
                info.MachineData,
                "RatMotAx",
                (ratMotAx[externalAxisNumber]["N"] as KrlIntegerClass).GetValue() + "/" + (ratMotAx[externalAxisNumber]["D"] as KrlIntegerClass).GetValue());
            SetMadaParameter(info.MachineData, "VelAxisMa", velAxisMa[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "RedVelAxc", redVelAxc[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "RedAccAxc", redAccAxc[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "RedAccOv", redAccOv[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "RedAccEmx", redAccEmx[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "VelAxJus", velAxJus[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "LEmtMax", emtMax[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "ApoDisPtp", apoDisPtp[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "InPosMa", inPosMa[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "SoftPEnd", softPEnd[externalAxisNumber].GetValue());
            SetMadaParameter(info.MachineData, "SoftNEnd", softNEnd[externalAxisNumber].GetValue());
            // Axis direction becomes a boolean that is true only for the value 1; every other
            // value gives false.
            SetMadaParameter(info.MachineData, "AxisDir", axisDir[externalAxisNumber].Value == 1);
            // $INC_EXTAX is indexed by AxisIndex alone, without the robot axis offset.
            SetMadaParameter(info.MachineData, "IncExtAx", incExtAx[kinematicNodeWrapper.AxisIndex].GetValue());
            SetMadaParameter(info.MachineData, "AxisJerk", axisJerk[externalAxisNumber].GetValue());
            
            // Jerk is read last and, unlike the values above, is skipped when either the parameter
            // or $JERK_MA.AX is absent.
            GetJerkMa(kinematicNodeWrapper);
        }

        /// <summary>
        /// Validates import:
        ///     1.checks if machine count is same in $ex_kin struct and in $machine.dat  
        /// </summary>
        private void ValidateImport()
        {
            if (ForceImport)
            {
                return;
            }

            // The machines checked are active devices other than the robot itself that are base or
            // robot-root kinematics of the robot, so tool kinematics are excluded from both
            // checks.
            List<IKinematicMachine> kinematicMachines = DeviceController.ActiveDevices.OfType<IKinematicMachine>().Where(
                x => robotInformationProvider.KinematicMachine != x && (kinematicRelationsResolver.IsBaseKinematic(robotInformationProvider.KinematicMachine, x) || kinematicRelationsResolver.IsRobRootKinematic(robotInformationProvider.KinematicMachine, x))).ToList();

            // 1.
            if (GetExKinCount() != kinematicMachines.Count)
            {
                throw new MadaConfigImportException(@"NumberOfMachinesDifferent");
            }
            // The name check runs only after the counts agree; each machine passed here must also
            // have been grouped in Import, because GetExternalKinIndex looks it up in
            // nodeDictionary.
            ValidateImport(kinematicMachines, DatFile);
        }

        #endregion
    }
}
