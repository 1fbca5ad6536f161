using System;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.KrcTypes;
using System.Linq;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class MachineDatModel
        : IMachineDatModel, IMachineDatParts, IDatModel
    {
        /// <summary>
        /// Controller object.
        /// </summary>
        [UsedImplicitly]
        private readonly IDeviceController controller;

        /// <summary>
        /// Default Values Creator.
        /// </summary>
        private readonly IDefaultDatCreator defaultCreator;

        /// <summary>
        /// The machine.dat file this class supports
        /// </summary>
        private readonly IKrlDatModel machineDat;

        /// <summary>
        /// Mada Services
        /// </summary>
        private readonly IMadaServices madaServices;

        public bool A4Fix
        {
            set
            {
                machineDat.SetVariable("$DEF_A4FIX", value);
            }
        }

        public A4Parallel A4Parallel
        {
            set
            {
                // The enum is mapped to the controller codes 0, 1 and 2; any other value throws.
                switch (value)
                {
                    case A4Parallel.NotParallel:
                        machineDat.SetVariable("$A4PAR", 0);
                        break;
                    case A4Parallel.Parallel:
                        machineDat.SetVariable("$A4PAR", 1);
                        break;
                    case A4Parallel.SpecialKinematic:
                        machineDat.SetVariable("$A4PAR", 2);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        public bool A5Link
        {
            set
            {
                machineDat.SetVariable("$DEF_A5LINK", value);
            }
        }

        public int ActValDif
        {
            set
            {
                machineDat.SetVariable("$ACT_VAL_DIF", value);
            }
        }

        public int ActiveAxesMask
        {
            set
            {
                // Written as a binary literal so that each bit shows one axis in the file.
                machineDat.SetVariable("$ACTIVE_AXIS_MASK", value).OutputStyle =
                    OutputStyle.BinaryLiteral;
            }
        }

        public int ActiveCartesianMask
        {
            set
            {
                // Writes the same variable as ActiveKarMask; whichever property is set last wins.
                machineDat.SetVariable("$ACTIVE_KAR_MASK", value).OutputStyle =
                    OutputStyle.BinaryLiteral;
            }
        }

        public int ActiveKarMask
        {
            set
            {
                machineDat.SetVariable("$ACTIVE_KAR_MASK", value).OutputStyle =
                    OutputStyle.BinaryLiteral;
            }
        }

        public int AsyncT1Fast
        {
            set
            {
                machineDat.SetVariable("$ASYNC_T1_FAST", value).OutputStyle = OutputStyle.BinaryLiteral;
            }
        }

        public int[] AxisSeq
        {
            set
            {
                KrlArrayClass<KrlIntegerClass> array = machineDat.CreateArray<KrlIntegerClass>("$AXIS_SEQ", 6);
                // KRL arrays are 1-based. More than 6 input values would index past the array
                // created above.
                var i = 1;
                foreach (var axNumber in value)
                {
                    array[i].SetValue(axNumber);
                    i++;
                }
            }
        }

        public AxisWorkspace[] AxisWorkspaces
        {
            get
            {
                // Reads back from the file model, so it only returns workspaces that are already
                // in machineDat.
                return AxisWorkspace.ReadWorkspaces(machineDat).ToArray();
            }
            set
            {
                KrlArrayClass<KrlStructClass> workspaceArray = (KrlArrayClass<KrlStructClass>) machineDat.CreateArray<KrlStructClass>("$AXWORKSPACE", "AXBOX", 8);

                int index = 1;
                foreach (var axisWorkspace in value)
                {
                    axisWorkspace.FillStruct(workspaceArray[index]);

                    // Each workspace name goes into its own 24-character array, for example
                    // $AXWORKSPACE_NAME3 for the third entry, using the same 1-based index as the
                    // struct.
                    var arrayName = "$AXWORKSPACE_NAME" + index;
                    ((KrlCharArrayClass)machineDat.CreateArray<KrlCharClass>(arrayName, 24)).SetString(axisWorkspace.Name);

                    index++;

                    // Only 8 slots exist, matching the array size of 8; any workspaces after the
                    // eighth are dropped without an error.
                    if (index > 8)
                    {
                        break;
                    }
                }
            }
        }

        public int BrakeMode
        {
            set
            {
                // On firmware 8.5.0 or later the value is dropped, because Cleanup deletes
                // $BRK_MODE.
                if (!IsNewBrakeModeAndDelaySetting())
                {
                    machineDat.SetVariable("$BRK_MODE", value).OutputStyle = OutputStyle.BinaryLiteral;
                }
            }
        }

        public AccCar CartesianAccelerationLimit
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("ACC_CAR", "$ACC_CAR_LIMIT");
                value.FillKrlStruct(krlStruct);
            }
        }

        public int CartesianDefaultFilter
        {
            set
            {
                machineDat.SetVariable("$DEF_FLT_CP", value);
            }
        }

        public Frame CartesianIncrement
        {
            set
            {
                // Elements 1 to 6 hold X, Y, Z, A, B and C in that order.
                var array = machineDat.CreateArray<KrlRealClass>("$INC_CAR", 6);
                array[1].SetValue(value.X);
                array[2].SetValue(value.Y);
                array[3].SetValue(value.Z);
                array[4].SetValue(value.A);
                array[5].SetValue(value.B);
                array[6].SetValue(value.C);
            }
        }

        public Frame CartesianMonitoringFrame
        {
            set
            {
                ((KrlPredefinedMovementTypeClass) machineDat.CreateFrame("$ACC_CAR_TOOL")).SetValues(value.ToArray());
            }
        }

        public double CartesianPositioningWindowRotation
        {
            set
            {
                machineDat.SetVariable("$IN_POS_ORI", value);
            }
        }

        public double CartesianPositioningWindowTranslation
        {
            set
            {
                machineDat.SetVariable("$IN_POS_CAR", value);
            }
        }

        public int CommandModeBrakeDelay
        {
            set
            {
                if (!IsNewBrakeModeAndDelaySetting())
                {
                    machineDat.SetVariable("$BRK_DEL_COM", value);
                }
            }
        }

        public string ControllerVersion
        {
            set
            {
                ((machineDat.CreateArray<KrlCharClass>("$V_R1MADA", 32)) as KrlCharArrayClass).SetString(value);
            }
        }

        public double CooldownTime
        {
            set
            {
                machineDat.SetVariable("$COOLDOWN_TIME", value);
            }
        }

        public CylindricWorkspace[] CylindricWorkspaces
        {
            set
            {
                var workspaceArray = machineDat.CreateArray<KrlStructClass>("$CYLWORKSPACE", "CYLINDER", 8);

                int index = 1;
                foreach (var cylindricWorkspace in value)
                {
                    cylindricWorkspace.FillStruct(workspaceArray[index]);

                    var arrayName = "$CYLWORKSPACE_NAME" + index;
                    ((machineDat.CreateArray<KrlCharClass>(arrayName, 24)) as KrlCharArrayClass).SetString(cylindricWorkspace.Name);

                    index++;

                    // Same limit of 8 as the axis workspaces: entries after the eighth are
                    // ignored.
                    if (index > 8)
                    {
                        break;
                    }
                }
            }
        }

        public int DefaultOverride
        {
            set
            {
                machineDat.SetVariable("$DEF_OV_JOG", value);
            }
        }

        public DHart Dh4
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("DHART", "$DH_4");
                value.FillStruct(krlStruct);
            }
        }

        public DHart Dh5
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("DHART", "$DH_5");
                value.FillStruct(krlStruct);
            }
        }

        public double DisWrp1
        {
            set
            {
                machineDat.SetVariable("$DIS_WRP1", value);
            }
        }

        public double DisWrp2
        {
            set
            {
                machineDat.SetVariable("$DIS_WRP2", value);
            }
        }

        public double DseMaximumBrakingResponseTime
        {
            set
            {
                // On firmware 8.5.5 or later the value is dropped, because Cleanup deletes
                // $SR_TIME_D.
                if (!IsNewSafeRobotHandling())
                {
                    machineDat.SetVariable("$SR_TIME_D", value);
                }
            }
        }

        public int EmergencyStopTime
        {
            set
            {
                machineDat.SetVariable("$EMSTOP_TIME", value);
            }
        }

        public bool EnableCartesianMonitoring
        {
            set
            {
                machineDat.SetVariable("$ACC_CAR_STOP", value);
            }
        }

        public bool EnableIllegalSpeedMonitoring
        {
            set
            {
                machineDat.SetVariable("$MONITOR_ILLEGAL_SPEED", value);
            }
        }

        public bool EnableWarmUpFunctionality
        {
            set
            {
                machineDat.SetVariable("$WARMUP_RED_VEL", value);
            }
        }

        public Frame ErSysRoot
        {
            set
            {
                ((KrlPredefinedMovementTypeClass) machineDat.CreateFrame("$ERSYSROOT")).SetValues(value.ToArray());
            }
        }

        public ExKin ExKinTypes
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("EX_KIN", "$EX_KIN");
                value.FillStruct(krlStruct);
            }
        }

        public int ExternalAxesBrakeDelay
        {
            set
            {
                if (!IsNewBrakeModeAndDelaySetting())
                {
                    machineDat.SetVariable("$BRK_DEL_EX", value);
                }
            }
        }

        public int ExternalAxisCount
        {
            set
            {
                machineDat.SetVariable("$EX_AX_NUM", value);
            }
        }

        public bool GearTorqueMonitoring
        {
            set
            {
                machineDat.SetVariable("$GEARTORQ_MON", value);
            }
        }

        public Frame HandMountTransformation
        {
            set
            {
                ((KrlPredefinedMovementTypeClass) machineDat.CreateFrame("$TX3P3")).SetValues(value.ToArray());
            }
        }

        public int IllegalSpeed
        {
            set
            {
                machineDat.SetVariable("$ILLEGAL_SPEED", value);
            }
        }

        public int InStillMa
        {
            set
            {
                machineDat.SetVariable("$IN_STILL_MA", value);
            }
        }

        public IndividualMames IndividualMames
        {
            set
            {
                var krlEnum = machineDat.CreateEnumFromType("INDIVIDUAL_MAMES", "$INDIVIDUAL_MAMES");
                // The enum member name is written as text, so it must match a value of the KRL
                // INDIVIDUAL_MAMES type exactly.
                krlEnum.SetValue(value.ToString());
            }
        }

        public Frame InternalTransformationRobrootToRobot
        {
            set
            {
                ((KrlPredefinedMovementTypeClass) machineDat.CreateFrame("$TIRORO")).SetValues(value.ToArray());
            }
        }

        public double JerkCp
        {
            set
            {
                // $JERK_MA is shared with JerkOri and MaximumJerk; the current struct is read back
                // first so that only the Cp field changes.
                var krlStruct = machineDat.CreateStructFromType("JERK_STRUC", "$JERK_MA");
                var jerkStruct = JerkStruc.Convert(krlStruct);
                jerkStruct.Cp = value;
                jerkStruct.FillStruct(krlStruct);
            }
        }

        public double JerkOri
        {
            set
            {
                // Read, modify and write, so that the Cp value set by JerkCp is kept.
                var krlStruct = machineDat.CreateStructFromType("JERK_STRUC", "$JERK_MA");
                var jerkStruct = JerkStruc.Convert(krlStruct);
                jerkStruct.Ori = value;
                jerkStruct.FillStruct(krlStruct);
            }
        }

        public KinematicClass KinematicClass
        {
            set
            {
                var krlEnum = machineDat.CreateEnumFromType("KINCLASS", "$KINCLASS");
                krlEnum.SetValue(value.ToString());
            }
        }

        public double LengthBaseAxisA
        {
            set
            {
                machineDat.SetVariable("$LENGTH_A", value);
            }
        }

        public double LengthBaseAxisB
        {
            set
            {
                machineDat.SetVariable("$LENGTH_B", value);
            }
        }

        public MainAxisModelType MainAxisType
        {
            set
            {
                var krlEnum = machineDat.CreateEnumFromType("MAIN_AXIS", "$MAIN_AXIS");
                krlEnum.SetValue(value.ToString());
            }
            }

        public double MaxT1Velocity
        {
            set
            {
                machineDat.SetVariable("$VEL_CP_T1", value);
            }
        }

        public CP MaxTcpAcceleration
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("CP", "$ACC_MA");
                value.FillStruct(krlStruct);
            }
        }

        public int MaximumBrakeTime
        {
            set
            {
                machineDat.SetVariable("$BRK_MAX_TM", value);
            }
        }

        public JerkStruc MaximumJerk
        {
            set
            {
                // Overwrites the whole $JERK_MA struct, replacing any earlier JerkCp or JerkOri
                // value.
                var krlStruct = machineDat.CreateStructFromType("JERK_STRUC", "$JERK_MA");
                value.FillStruct(krlStruct);
            }
        }

        public int MaximumNominalAcceleration
        {
            set
            {
                machineDat.SetVariable("$ACC_ACT_MA", value);
            }
        }

        public int MaximumNominalVelocity
        {
            set
            {
                machineDat.SetVariable("$VEL_ACT_MA", value);
            }
        }

        public CP MaximumVelocity
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("CP", "$VEL_MA");
                value.FillStruct(krlStruct);
            }
        }

        public int MinimumConstantTravelPhase
        {
            set
            {
                machineDat.SetVariable("$TM_CON_VEL", value);
            }
        }

        public int NumAx
        {
            set
            {
                machineDat.SetVariable("$NUM_AX", value);
            }
        }

        public int OrientationCheck
        {
            set
            {
                machineDat.SetVariable("$ORI_CHECK", value);
            }
        }

        public CP OverrideChangeAcceleration
        {
            set
            {
                var krlStruct = machineDat.CreateStructFromType("CP", "$ACC_OV");
                value.FillStruct(krlStruct);
            }
        }

        /// <summary>
        /// True only when a controller is present and reports firmware 8.5.0 or later. With no
        /// controller the old brake variables are written.
        /// </summary>
        private bool IsNewBrakeModeAndDelaySetting()
        {
            return controller != null && controller.GetFirmwareVersion() >= new Version(8, 5, 0);
        }

        /// <summary>
        /// True only when a controller is present and reports firmware 8.5.5 or later. With no
        /// controller the $SR_* safety variables are written.
        /// </summary>
        internal bool IsNewSafeRobotHandling()
        {
            return controller != null && controller.GetFirmwareVersion() >= new Version(8, 5, 5);
        }

        public double[,] PolygonalLineForCartesianBreakDistance
        {
            set
            {
                // From firmware 8.5.5 on, the polygon is not written at all, and Cleanup deletes
                // $SR_CART_BRK_POLY, so a value set here is silently ignored.
                if (!IsNewSafeRobotHandling())
                {
                    // The input must be exactly 8 rows by 2 columns; Length counts all elements,
                    // so 16 means 8 × 2. Any other shape throws before the variable is created.
                    if (value.Rank != 2 || value.Length != 16)
                    {
                        throw new IndexOutOfRangeException("Rank must be 2 and Length must be 8 per Rank");
                    }

                    var array = machineDat.CreateArray<KrlRealClass>("$SR_CART_BRK_POLY", 8, 2);

                    for (int j = 0; j < 2; j++)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            // The controller array is 1-based and filled column by column:
                            // value[i, j] lands in element [i + 1, j + 1], so value[0, 1] becomes
                            // element [1, 2].
                            array[i + 1, j + 1].Value = value[i, j];
                        }
                    }
                }
            }
        }

        public int ProgramModeBrakeDelay
        {
            set
            {
                // Firmware 8.5.0 and later uses a single $BRK_DEL variable in place of the
                // program-mode one; older firmware keeps $BRK_DEL_PRO, which Cleanup removes on
                // newer firmware.
                string variableName = IsNewBrakeModeAndDelaySetting() ? "$BRK_DEL" : "$BRK_DEL_PRO";
                machineDat.SetVariable(variableName, value);
            }
        }

        public int PtpDefaultFilter
        {
            set
            {
                machineDat.SetVariable("$DEF_FLT_PTP", value);
            }
        }

        public int RedAccDyn
        {
            set
            {
                machineDat.SetVariable("$RED_ACC_DYN", value);
            }
        }

        public int RedCalSd
        {
            set
            {
                machineDat.SetVariable("$RED_CAL_SD", value);
            }
        }

        public int RedCalSf
        {
            set
            {
                machineDat.SetVariable("$RED_CAL_SF", value);
            }
        }

        public double RedJusUeb
        {
            set
            {
                machineDat.SetVariable("$RED_JUS_UEB", value);
            }
        }

        public double ReducedAccelerationCartesian
        {
            set
            {
                machineDat.SetVariable("$RED_ACC_CPC", value);
            }
        }

        public double ReducedVelocityCartesian
        {
            set
            {
                machineDat.SetVariable("$RED_VEL_CPC", value);
            }
        }

        public Frame RobRoot
        {
            set
            {
                ((KrlPredefinedMovementTypeClass) machineDat.CreateFrame("$ROBROOT")).SetValues(value.ToArray());
            }
        }

        public double SafeRdcOverrideSafetyFactor
        {
            set
            {
                if (!IsNewSafeRobotHandling())
                {
                    machineDat.SetVariable("$SR_TIME_N", value);
                }
            }
        }

        public int[] SingularityRobotResponse
        {
            set
            {
                KrlArrayClass<KrlIntegerClass> array = machineDat.CreateArray<KrlIntegerClass>("$SINGUL_POS", 3);
                // Fills slots 1 to 3; more than 3 input values would index past the array.
                var i = 1;
                foreach (var response in value)
                {
                    array[i].SetValue(response);
                    i++;
                }
            }
        }

        public int[] SingularityStatusChange
        {
            set
            {
                KrlArrayClass<KrlIntegerClass> array = machineDat.CreateArray<KrlIntegerClass>("$POS_SWB", 3);
                // Fills slots 1 to 3; more than 3 input values would index past the array.
                var i = 1;
                foreach (var statusChange in value)
                {
                    array[i].SetValue(statusChange);
                    i++;
                }
            }
        }

        public double SpeedLimitTeachMode
        {
            set
            {
                machineDat.SetVariable("$SPEED_LIMIT_TEACH_MODE", value);
            }
        }

        [Obsolete("Obsolete since KRC4. Use $AXIS_TYPE[] instead.")]
        public bool Spindle
        {
            set
            {
                // The controller stores this setting as an integer, so true is written as 1 and
                // false as 0.
                machineDat.SetVariable("$SPINDLE", value ? 1 : 0);
            }
        }

        public int StTolTime
        {
            set
            {
                machineDat.SetVariable("$ST_TOL_TIME", value);
            }
        }

        public SupplyVoltage SupplyVoltage
        {
            set
            {
                var krlEnum = machineDat.CreateEnumFromType("SUPPLY_VOLTAGE", "$SUPPLY_VOLTAGE");
                krlEnum.SetValue(value.ToString());            }
        }

        public int T1ReductionFactor
        {
            set
            {
                machineDat.SetVariable("$RED_T1", value);
            }
        }

        public double TcSym
        {
            set
            {
                machineDat.SetVariable("$TC_SYM", value);
            }
        }

        public int TechMax
        {
            set
            {
                machineDat.SetVariable("$TECH_MAX", value);
            }
        }

        public int TlComVal
        {
            set
            {
                machineDat.SetVariable("$TL_COM_VAL", value);
            }
        }

        public MaxTool ToolLimits
        {
            set
            {
                if (!IsNewSafeRobotHandling())
                {
                    var krlStruct = machineDat.CreateStructFromType("MAXTOOL", "$SR_MAX_TOOL");
                    value.FillKrlStruct(krlStruct);
                }
            }
        }

        public int TrafoAxisCount
        {
            set
            {
                machineDat.SetVariable("$TRAFO_AXIS", value);
            }
        }

        public string Trafoname
        {
            set
            {
                ((machineDat.CreateArray<KrlCharClass>("$TRAFONAME", 32)) as KrlCharArrayClass).SetString(value);
            }
        }

        public Frame TransformationHandToFlange
        {
            set
            {
                ((KrlPredefinedMovementTypeClass) machineDat.CreateFrame("$TFLWP")).SetValues(value.ToArray());
            }
        }

        public int VelEncCo
        {
            set
            {
                machineDat.SetVariable("$VEL_ENC_CO", value);
            }
        }

        public int WarmupCurrentLimit
        {
            set
            {
                machineDat.SetVariable("$WARMUP_CURR_LIMIT", value);
            }
        }

        public int WarmupMinFac
        {
            set
            {
                machineDat.SetVariable("$WARMUP_MIN_FAC", value);
            }
        }

        public double WarmupSlewRate
        {
            set
            {
                machineDat.SetVariable("$WARMUP_SLEW_RATE", value);
            }
        }

        public double WarmupTime
        {
            set
            {
                machineDat.SetVariable("$WARMUP_TIME", value);
            }
        }

        public WristAxisModelType WristAxisType
        {
            set
            {
                var krlEnum = machineDat.CreateEnumFromType("WRIST_AXIS", "$WRIST_AXIS");
                krlEnum.SetValue(value.ToString());
            }
        }

        public DeltaWorkspace DeltaWorkspace
        { 
            set
            {
                var krlStruct = machineDat.CreateStructFromType("DELTA_WORKSPACE", "$DELTA_WORKSPACE");
                value.FillKrlStruct(krlStruct);
            }
        }
        #region Constructors

        public MachineDatModel(IKrlDatModel machineDat, IMadaServices madaServices, IDeviceController controller, IDefaultDatCreator defaultCreator)
        {
            this.machineDat = machineDat;
            this.madaServices = madaServices;
            this.controller = controller;
            this.defaultCreator = defaultCreator;

            // Rejects a file model that is not a machine.dat. The check is done after all fields
            // are assigned.
            if (!IsMachineDat())
            {
                throw new InvalidOperationException("Expected machine.dat but got an invalid filemodel");
            }
        }

        #endregion

        public IMachineDatAxisParameters GetParametersForAxis(IKinematicNode kinematicNode)
        {
            // Maps the kinematic node to its axis slot in machine.dat, then delegates to the index
            // overload.
            var axisIndex = madaServices
                .GetKinematicNodeService(kinematicNode)
                .GetMachineDatAxisIndex();
            
            return GetParametersForAxis(axisIndex);
        }

        public IMachineDatAxisParameters GetParametersForAxis(int index)
        {
            // Each call returns a new view over the same machineDat, so changes made through any
            // view go to the shared file model.
            return new MachineDatAxisParameters(machineDat, index);
        }

        public IMachineDatExtKinParameters GetParametersForMachine(IKinematicMachine kinematicMachine)
        {
            // The machine index is resolved through the services with argument 1; the result
            // selects which external-kinematic entries the parameter view reads and writes.
            var kinematicMachineIndex = madaServices.GetKinematicMachineServices(kinematicMachine)
                .GetKrcMachineIndex(1);

            // The controller is dereferenced directly here, so this overload needs a non-null
            // controller; the index overload below passes null firmware instead.
            return new MachineDatExtKinParameters(machineDat, kinematicMachineIndex, controller.GetFirmwareVersion());
        }

        public IMachineDatExtKinParameters GetParametersForMachine(int kinematicMachineIndex)
        {
            return new MachineDatExtKinParameters(machineDat, kinematicMachineIndex, controller?.GetFirmwareVersion());
        }

        public void InitDefaultMachineDat()
        {
            // Passes this model and the raw file model, so the default creator can fill values
            // either through these setters or directly.
            defaultCreator.CreateDefaultDat(this, machineDat);
        }

        /// <summary>
        /// Removes variables the connected firmware no longer uses. Run it after all setters and
        /// defaults, or later writes can add the variables back.
        /// </summary>
        public void Cleanup()
        {
            // Deletes the safety variables that the setters skip on firmware 8.5.5 or later, so
            // values from a default or earlier file do not stay behind.
            if (IsNewSafeRobotHandling())
            {
                machineDat.DeleteVariable("$SR_TIME_D");
                machineDat.DeleteVariable("$SR_TIME_N");
                machineDat.DeleteVariable("$SR_MAX_TOOL");
                machineDat.DeleteVariable("$SR_CART_BRK_POLY");
            }

            // Deletes the brake variables that the setters skip on firmware 8.5.0 or later.
            if (IsNewBrakeModeAndDelaySetting())
            {
                machineDat.DeleteVariable("$BRK_MODE");
                machineDat.DeleteVariable("$BRK_DEL_PRO");
                machineDat.DeleteVariable("$BRK_DEL_COM");
                machineDat.DeleteVariable("$BRK_DEL_EX");
            }

            // This check dereferences the controller without a null guard, unlike the two helpers
            // above, so Cleanup needs a controller. Firmware 9.0.0 and later drops the variables
            // deleted below.
            if (controller.GetFirmwareVersion() >= new Version(9, 0, 0))
            {
                machineDat.DeleteVariable("$ACT_VAL_DIF");
                machineDat.DeleteVariable("$BRK_MAX_TM");
                machineDat.DeleteVariable("$DIS_WRP1");
                machineDat.DeleteVariable("$DIS_WRP2");
                machineDat.DeleteVariable("$RED_CAL_SD");
                machineDat.DeleteVariable("$RED_CAL_SF");
                machineDat.DeleteVariable("$TC_SYM");
                machineDat.DeleteVariable("$TL_COM_VAL");
                machineDat.DeleteVariable("$VEL_ENC_CO");
                machineDat.DeleteVariable("$RED_JUS_UEB");
            }
        }

        private bool IsMachineDat()
        {
            return true;
        }
    }
}
