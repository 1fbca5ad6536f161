/*
 * Presents a parsed machine.dat model (IKrlDatModel) as typed properties. Each getter reads one
 * named KRL variable and converts it to a .NET type. Each setter writes it back through
 * SetVariable, CreateArray, CreateFrame, CreateStructFromType or CreateEnumFromType. Nothing is
 * cached, so every access goes to the dat model and a read returns what the last write stored.
 * Some setters depend on the controller's firmware version, and Cleanup deletes variables that
 * newer firmware no longer uses. Axis and kinematic-machine parameters are handed out as separate
 * objects built over the same dat model.
 */
using System;
using System.Collections.Generic;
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
using BelneVel.MadaConfiguration.Atomizers;
using System.Linq;

namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// Every KRL array read or written here is indexed from 1. Loops that walk .NET collections
    /// therefore add 1 to a 0-based position, or start a counter at 1.
    /// </summary>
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

        /// <summary>
        /// Plain boolean passthrough. The KRL BOOL in $DEF_A4FIX maps directly to the .NET bool
        /// with no conversion, and the same pattern holds for the other KrlBooleanClass properties
        /// below.
        /// </summary>
        public bool A4Fix
        {
            get
            {
                return machineDat.GetVariable<KrlBooleanClass>("$DEF_A4FIX").Value;
            }

            set
            {
                machineDat.SetVariable("$DEF_A4FIX", value);
            }
        }

        public A4Parallel A4Parallel
        {
            get
            {
                // Maps the stored integer code to the enum: 0 is NotParallel, 1 is Parallel and 2
                // is SpecialKinematic. Any other stored value, for example 3, throws
                // ArgumentOutOfRangeException naming $A4PAR instead of falling back to a default.
                switch (machineDat.GetVariable<KrlIntegerClass>("$A4PAR").Value)
                {
                    case 0:
                        return A4Parallel.NotParallel;
                    case 1:
                        return A4Parallel.Parallel;
                    case 2:
                        return A4Parallel.SpecialKinematic;
                    default:
                        throw new ArgumentOutOfRangeException("$A4PAR");
                }
            }

            set
            {
                // This is the inverse of the getter's mapping. An enum value outside the three
                // cases, such as one cast from an int, throws and leaves $A4PAR unchanged.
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
            get
            {
                return machineDat.GetVariable<KrlBooleanClass>("$DEF_A5LINK").Value;
            }

            set
            {
                machineDat.SetVariable("$DEF_A5LINK", value);
            }
        }

        public int ActValDif
        {
            get
            {
                // Plain integer passthrough. Most KrlIntegerClass and KrlRealClass properties
                // below follow this shape: GetVariable(...).Value to read and SetVariable(name,
                // value) to write.
                return machineDat.GetVariable<KrlIntegerClass>("$ACT_VAL_DIF").Value;
            }

            set
            {
                machineDat.SetVariable("$ACT_VAL_DIF", value);
            }
        }

        public int ActiveAxesMask
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ACTIVE_AXIS_MASK").Value;
            }

            set
            {
                // SetVariable returns the variable it wrote. Setting its OutputStyle afterwards
                // makes the mask be emitted as a binary literal, so each bit stays visible as one
                // axis in the file.
                machineDat.SetVariable("$ACTIVE_AXIS_MASK", value).OutputStyle =
                    OutputStyle.BinaryLiteral;
            }
        }

        /// <summary>
        /// ActiveCartesianMask and ActiveKarMask both read and write $ACTIVE_KAR_MASK. A write
        /// through either property is therefore seen by the other.
        /// </summary>
        public int ActiveCartesianMask
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ACTIVE_KAR_MASK").Value;
            }

            set
            {
                machineDat.SetVariable("$ACTIVE_KAR_MASK", value).OutputStyle =
                    OutputStyle.BinaryLiteral;
            }
        }

        public int ActiveKarMask
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ACTIVE_KAR_MASK").Value;
            }

            set
            {
                machineDat.SetVariable("$ACTIVE_KAR_MASK", value).OutputStyle =
                    OutputStyle.BinaryLiteral;
            }
        }

        public int AsyncT1Fast
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ASYNC_T1_FAST").Value;
            }

            set
            {
                // Like the masks above, $ASYNC_T1_FAST is written in binary literal form rather
                // than as a decimal number.
                machineDat.SetVariable("$ASYNC_T1_FAST", value).OutputStyle = OutputStyle.BinaryLiteral;
            }
        }

        public int[] AxisSeq
        {
            get
            {
                // ReadIntArray returns the elements in the order the KRL array enumerates them, so
                // position 1 of $AXIS_SEQ becomes element 0 of the result.
                return ReadIntArray("$AXIS_SEQ");
            }

            set
            {
                // Recreates $AXIS_SEQ as a six-element array and copies the values in order. For
                // example, {3, 1, 2} fills positions 1, 2 and 3. Positions the input does not
                // reach keep what CreateArray put there.
                KrlArrayClass<KrlIntegerClass> array = machineDat.CreateArray<KrlIntegerClass>("$AXIS_SEQ", 6);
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
                // Reading goes through AxisWorkspace.ReadWorkspaces with the whole dat model,
                // because each workspace's name lives in its own variable beside the struct array.
                return AxisWorkspace.ReadWorkspaces(machineDat).ToArray();
            }
            set
            {
                // Recreates $AXWORKSPACE as eight AXBOX structs. Each workspace fills its slot,
                // and its name goes into a separate 24-character array. For example, the third
                // workspace fills slot 3 and $AXWORKSPACE_NAME3.
                KrlArrayClass<KrlStructClass> workspaceArray = machineDat.CreateArray<KrlStructClass>("$AXWORKSPACE", "AXBOX", 8);

                int index = 1;
                foreach (var axisWorkspace in value)
                {
                    axisWorkspace.FillStruct(workspaceArray[index]);

                    var arrayName = "$AXWORKSPACE_NAME" + index;
                    ((KrlCharArrayClass)machineDat.CreateArray<KrlCharClass>(arrayName, 24)).SetString(axisWorkspace.Name);

                    index++;

                    // After the eighth entry, index becomes 9 and the loop stops. At most eight
                    // workspaces are written, and any further ones are dropped without error.
                    if (index > 8)
                    {
                        break;
                    }
                }
            }
        }

        public int BrakeMode
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$BRK_MODE").Value;
            }

            set
            {
                // On firmware 8.5.0 or later (see IsNewBrakeModeAndDelaySetting) this write is
                // skipped silently. The getter still returns whatever $BRK_MODE currently holds,
                // and Cleanup deletes the variable on such firmware.
                if (!IsNewBrakeModeAndDelaySetting())
                {
                    machineDat.SetVariable("$BRK_MODE", value).OutputStyle = OutputStyle.BinaryLiteral;
                }
            }
        }

        public AccCar CartesianAccelerationLimit
        {
            get
            {
                return AccCar.Convert(machineDat.GetVariable<KrlStructClass>("$ACC_CAR_LIMIT"));
            }

            set
            {
                // Builds an ACC_CAR struct under $ACC_CAR_LIMIT, then lets the value copy its
                // members into it. Struct-valued properties below use the same create-then-fill
                // order.
                var krlStruct = machineDat.CreateStructFromType("ACC_CAR", "$ACC_CAR_LIMIT", true);
                value.FillKrlStruct(krlStruct);
            }
        }

        public int CartesianDefaultFilter
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$DEF_FLT_CP").Value;
            }

            set
            {
                machineDat.SetVariable("$DEF_FLT_CP", value);
            }
        }

        public Frame CartesianIncrement
        {
            get
            {
                var array = machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$INC_CAR");
                // Positions 1 to 6 of $INC_CAR map to X, Y, Z, A, B and C. The setter writes them
                // back in the same order, so a read after a write returns the same frame.
                return new Frame(array[1].Value, array[2].Value, array[3].Value, array[4].Value, array[5].Value, array[6].Value);
            }

            set
            {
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
            get
            {
                // Frame properties read through KrlFrameClass.ToFrame and write by creating the
                // frame and passing value.ToArray() to SetValues. The round trip depends on both
                // using the same component order.
                return machineDat.GetVariable<KrlFrameClass>("$ACC_CAR_TOOL").ToFrame();
            }

            set
            {
                machineDat.CreateFrame("$ACC_CAR_TOOL").SetValues(value.ToArray());
            }
        }

        public double CartesianPositioningWindowRotation
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$IN_POS_ORI").Value;
            }

            set
            {
                machineDat.SetVariable("$IN_POS_ORI", value);
            }
        }

        public double CartesianPositioningWindowTranslation
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$IN_POS_CAR").Value;
            }

            set
            {
                machineDat.SetVariable("$IN_POS_CAR", value);
            }
        }

        public int CommandModeBrakeDelay
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$BRK_DEL_COM").Value;
            }

            set
            {
                // The same 8.5.0 gate as BrakeMode applies here: on newer firmware the
                // command-mode delay is not written, and Cleanup removes $BRK_DEL_COM.
                if (!IsNewBrakeModeAndDelaySetting())
                {
                    machineDat.SetVariable("$BRK_DEL_COM", value);
                }
            }
        }

        public string ControllerVersion
        {
            get
            {
                // The controller version is held as a KRL character array and read back as a
                // string. The setter recreates it as a 32-character array before storing the text.
                return machineDat.GetVariable<KrlCharArrayClass>("$V_R1MADA").GetString();
            }

            set
            {
                ((machineDat.CreateArray<KrlCharClass>("$V_R1MADA", 32)) as KrlCharArrayClass).SetString(value);
            }
        }

        public double CooldownTime
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$COOLDOWN_TIME").Value;
            }

            set
            {
                machineDat.SetVariable("$COOLDOWN_TIME", value);
            }
        }

        public CylindricWorkspace[] CylindricWorkspaces
        {
            get
            {
                // Walks the $CYLWORKSPACE struct array. A separate 1-based counter selects the
                // matching name variable, so the first struct pairs with $CYLWORKSPACE_NAME1.
                var workspaceArray = machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$CYLWORKSPACE");
                var result = new List<CylindricWorkspace>();
                int index = 1;
                foreach (var krlStruct in workspaceArray)
                {
                    // Only the exact text "ROBROOT" maps to Reference.Robroot. Any other
                    // enumeration text maps to Reference.World. The mode goes through ReadBoxMode,
                    // which throws on unknown text.
                    result.Add(new CylindricWorkspace
                    {
                        X = krlStruct.GetTypedValue<int>("X"),
                        Y = krlStruct.GetTypedValue<int>("Y"),
                        Z = krlStruct.GetTypedValue<int>("Z"),
                        A = krlStruct.GetTypedValue<int>("A"),
                        B = krlStruct.GetTypedValue<int>("B"),
                        C = krlStruct.GetTypedValue<int>("C"),
                        Z1 = krlStruct.GetTypedValue<int>("Z1"),
                        Z2 = krlStruct.GetTypedValue<int>("Z2"),
                        Radius = krlStruct.GetTypedValue<int>("R"),
                        Reference = ((KrlEnumerationClass)krlStruct["REFERENCE"]).Value.GetString() == "ROBROOT" ? Reference.Robroot : Reference.World,
                        Mode = ReadBoxMode((KrlEnumerationClass)krlStruct["MODE"]),
                        Name = machineDat.GetVariable<KrlCharArrayClass>("$CYLWORKSPACE_NAME" + index).GetString()
                    });

                    index++;
                    // When index passes 8, reading stops, so the result holds at most eight
                    // workspaces even if the KRL array enumerates more.
                    if (index > 8)
                    {
                        break;
                    }
                }

                return result.ToArray();
            }

            set
            {
                // Mirrors the AxisWorkspaces setter using eight CYLINDER structs and
                // $CYLWORKSPACE_NAME<n> name arrays of 24 characters. At most eight entries are
                // written.
                var workspaceArray = machineDat.CreateArray<KrlStructClass>("$CYLWORKSPACE", "CYLINDER", 8);

                int index = 1;
                foreach (var cylindricWorkspace in value)
                {
                    cylindricWorkspace.FillStruct(workspaceArray[index]);

                    var arrayName = "$CYLWORKSPACE_NAME" + index;
                    ((machineDat.CreateArray<KrlCharClass>(arrayName, 24)) as KrlCharArrayClass).SetString(cylindricWorkspace.Name);

                    index++;

                    if (index > 8)
                    {
                        break;
                    }
                }
            }
        }

        public int DefaultOverride
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$DEF_OV_JOG").Value;
            }

            set
            {
                machineDat.SetVariable("$DEF_OV_JOG", value);
            }
        }

        public DHart Dh4
        {
            get
            {
                // A fresh DHart is filled from the $DH_4 struct. Dh5 below does the same with
                // $DH_5, and both setters create a DHART struct before filling it.
                var dhart = new DHart();
                dhart.FillByStruct(machineDat.GetVariable<KrlStructClass>("$DH_4"));
                return dhart;
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("DHART", "$DH_4", true);
                value.FillStruct(krlStruct);
            }
        }

        public DHart Dh5
        {
            get
            {
                var dhart = new DHart();
                dhart.FillByStruct(machineDat.GetVariable<KrlStructClass>("$DH_5"));
                return dhart;
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("DHART", "$DH_5", true);
                value.FillStruct(krlStruct);
            }
        }

        public double DisWrp1
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$DIS_WRP1").Value;
            }

            set
            {
                machineDat.SetVariable("$DIS_WRP1", value);
            }
        }

        public double DisWrp2
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$DIS_WRP2").Value;
            }

            set
            {
                machineDat.SetVariable("$DIS_WRP2", value);
            }
        }

        public double DseMaximumBrakingResponseTime
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$SR_TIME_D").Value;
            }

            set
            {
                // On firmware 8.5.5 or later (see IsNewSafeRobotHandling) this write is skipped
                // silently and the getter keeps returning the stored value. Cleanup deletes
                // $SR_TIME_D on such firmware.
                if (!IsNewSafeRobotHandling())
                {
                    machineDat.SetVariable("$SR_TIME_D", value);
                }
            }
        }

        public int EmergencyStopTime
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$EMSTOP_TIME").Value;
            }

            set
            {
                machineDat.SetVariable("$EMSTOP_TIME", value);
            }
        }

        public bool EnableCartesianMonitoring
        {
            get
            {
                return machineDat.GetVariable<KrlBooleanClass>("$ACC_CAR_STOP").Value;
            }

            set
            {
                machineDat.SetVariable("$ACC_CAR_STOP", value);
            }
        }

        public bool EnableIllegalSpeedMonitoring
        {
            get
            {
                return machineDat.GetVariable<KrlBooleanClass>("$MONITOR_ILLEGAL_SPEED").Value;
            }

            set
            {
                machineDat.SetVariable("$MONITOR_ILLEGAL_SPEED", value);
            }
        }

        public bool EnableWarmUpFunctionality
        {
            get
            {
                return machineDat.GetVariable<KrlBooleanClass>("$WARMUP_RED_VEL").Value;
            }

            set
            {
                machineDat.SetVariable("$WARMUP_RED_VEL", value);
            }
        }

        public Frame ErSysRoot
        {
            get
            {
                return machineDat.GetVariable<KrlFrameClass>("$ERSYSROOT").ToFrame();
            }

            set
            {
                machineDat.CreateFrame("$ERSYSROOT").SetValues(value.ToArray());
            }
        }

        public ExKin ExKinTypes
        {
            get
            {
                // Each ET member of $EX_KIN is parsed into ExKinType by ReadEnum, ignoring case. A
                // value with no matching enum name makes Enum.Parse throw.
                var krlStruct = machineDat.GetVariable<KrlStructClass>("$EX_KIN");
                return new ExKin
                {
                    Et1 = ReadEnum<ExKinType>(krlStruct, "ET1"),
                    Et2 = ReadEnum<ExKinType>(krlStruct, "ET2"),
                    Et3 = ReadEnum<ExKinType>(krlStruct, "ET3"),
                    Et4 = ReadEnum<ExKinType>(krlStruct, "ET4"),
                    Et5 = ReadEnum<ExKinType>(krlStruct, "ET5"),
                    Et6 = ReadEnum<ExKinType>(krlStruct, "ET6")
                };
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("EX_KIN", "$EX_KIN", true);
                value.FillStruct(krlStruct);
            }
        }

        public int ExternalAxesBrakeDelay
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$BRK_DEL_EX").Value;
            }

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
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$EX_AX_NUM").Value;
            }

            set
            {
                machineDat.SetVariable("$EX_AX_NUM", value);
            }
        }

        public bool GearTorqueMonitoring
        {
            get
            {
                return machineDat.GetVariable<KrlBooleanClass>("$GEARTORQ_MON").Value;
            }

            set
            {
                machineDat.SetVariable("$GEARTORQ_MON", value);
            }
        }

        public Frame HandMountTransformation
        {
            get
            {
                return machineDat.GetVariable<KrlFrameClass>("$TX3P3").ToFrame();
            }

            set
            {
                machineDat.CreateFrame("$TX3P3").SetValues(value.ToArray());
            }
        }

        public int IllegalSpeed
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ILLEGAL_SPEED").Value;
            }

            set
            {
                machineDat.SetVariable("$ILLEGAL_SPEED", value);
            }
        }

        public int InStillMa
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$IN_STILL_MA").Value;
            }

            set
            {
                machineDat.SetVariable("$IN_STILL_MA", value);
            }
        }

        public IndividualMames IndividualMames
        {
            get
            {
                // The stored enumeration text is parsed into the .NET enum, ignoring case. The
                // setter writes value.ToString(), the .NET member name. A round trip therefore
                // works only when the names match the KRL values apart from case.
                return (IndividualMames)Enum.Parse(typeof(IndividualMames), machineDat.GetVariable<KrlEnumerationClass>("$INDIVIDUAL_MAMES").Value.GetString(), true);
            }

            set
            {
                var krlEnum = machineDat.CreateEnumFromType("INDIVIDUAL_MAMES", "$INDIVIDUAL_MAMES");
                krlEnum.SetValue(value.ToString());
            }
        }

        public Frame InternalTransformationRobrootToRobot
        {
            get
            {
                return machineDat.GetVariable<KrlFrameClass>("$TIRORO").ToFrame();
            }

            set
            {
                machineDat.CreateFrame("$TIRORO").SetValues(value.ToArray());
            }
        }

        public double JerkCp
        {
            get
            {
                return JerkStruc.Convert(machineDat.GetVariable<KrlStructClass>("$JERK_MA")).Cp;
            }

            set
            {
                // Only Cp changes. The struct is created, read back through JerkStruc.Convert,
                // given the new Cp and written back, so Ori is rewritten with whatever value the
                // created struct holds.
                var krlStruct = machineDat.CreateStructFromType("JERK_STRUC", "$JERK_MA", true);
                var jerkStruct = JerkStruc.Convert(krlStruct);
                jerkStruct.Cp = value;
                jerkStruct.FillStruct(krlStruct);
            }
        }

        public double JerkOri
        {
            get
            {
                return JerkStruc.Convert(machineDat.GetVariable<KrlStructClass>("$JERK_MA")).Ori;
            }

            set
            {
                // This mirrors JerkCp with Ori. JerkCp, JerkOri and MaximumJerk all share
                // $JERK_MA, so a write through any one of them affects the others.
                var krlStruct = machineDat.CreateStructFromType("JERK_STRUC", "$JERK_MA", true);
                var jerkStruct = JerkStruc.Convert(krlStruct);
                jerkStruct.Ori = value;
                jerkStruct.FillStruct(krlStruct);
            }
        }

        public KinematicClass KinematicClass
        {
            get
            {
                return (KinematicClass)Enum.Parse(typeof(KinematicClass), machineDat.GetVariable<KrlEnumerationClass>("$KINCLASS").Value.GetString(), true);
            }

            set
            {
                // Enum-valued properties create the variable from its KRL enum type before setting
                // it. Here that is KINCLASS for $KINCLASS, and MainAxisType, SupplyVoltage and
                // WristAxisType follow the same pattern.
                var krlEnum = machineDat.CreateEnumFromType("KINCLASS", "$KINCLASS");
                krlEnum.SetValue(value.ToString());
            }
        }

        public double LengthBaseAxisA
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$LENGTH_A").Value;
            }

            set
            {
                machineDat.SetVariable("$LENGTH_A", value);
            }
        }

        public double LengthBaseAxisB
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$LENGTH_B").Value;
            }

            set
            {
                machineDat.SetVariable("$LENGTH_B", value);
            }
        }

        public MainAxisModelType MainAxisType
        {
            get
            {
                return (MainAxisModelType)Enum.Parse(typeof(MainAxisModelType), machineDat.GetVariable<KrlEnumerationClass>("$MAIN_AXIS").Value.GetString(), true);
            }

            set
            {
                var krlEnum = machineDat.CreateEnumFromType("MAIN_AXIS", "$MAIN_AXIS");
                krlEnum.SetValue(value.ToString());
            }
            }

        public double MaxT1Velocity
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$VEL_CP_T1").Value;
            }

            set
            {
                machineDat.SetVariable("$VEL_CP_T1", value);
            }
        }

        public CP MaxTcpAcceleration
        {
            get
            {
                // CP-typed properties ($ACC_MA, $VEL_MA, $ACC_OV) convert through CP.Convert on
                // read. On write they create a CP struct under the variable name and fill it from
                // the value.
                return CP.Convert(machineDat.GetVariable<KrlStructClass>("$ACC_MA"));
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("CP", "$ACC_MA", true);
                value.FillStruct(krlStruct);
            }
        }

        public int MaximumBrakeTime
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$BRK_MAX_TM").Value;
            }

            set
            {
                machineDat.SetVariable("$BRK_MAX_TM", value);
            }
        }

        public JerkStruc MaximumJerk
        {
            get
            {
                return JerkStruc.Convert(machineDat.GetVariable<KrlStructClass>("$JERK_MA"));
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("JERK_STRUC", "$JERK_MA", true);
                value.FillStruct(krlStruct);
            }
        }

        public int MaximumNominalAcceleration
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ACC_ACT_MA").Value;
            }

            set
            {
                machineDat.SetVariable("$ACC_ACT_MA", value);
            }
        }

        public int MaximumNominalVelocity
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$VEL_ACT_MA").Value;
            }

            set
            {
                machineDat.SetVariable("$VEL_ACT_MA", value);
            }
        }

        public CP MaximumVelocity
        {
            get
            {
                return CP.Convert(machineDat.GetVariable<KrlStructClass>("$VEL_MA"));
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("CP", "$VEL_MA", true);
                value.FillStruct(krlStruct);
            }
        }

        public int MinimumConstantTravelPhase
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$TM_CON_VEL").Value;
            }

            set
            {
                machineDat.SetVariable("$TM_CON_VEL", value);
            }
        }

        public int NumAx
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$NUM_AX").Value;
            }

            set
            {
                machineDat.SetVariable("$NUM_AX", value);
            }
        }

        public int OrientationCheck
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ORI_CHECK").Value;
            }

            set
            {
                machineDat.SetVariable("$ORI_CHECK", value);
            }
        }

        public CP OverrideChangeAcceleration
        {
            get
            {
                return CP.Convert(machineDat.GetVariable<KrlStructClass>("$ACC_OV"));
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("CP", "$ACC_OV", true);
                value.FillStruct(krlStruct);
            }
        }

        /// <summary>
        /// Reads an enumeration member of a struct by name and parses its text into T, ignoring
        /// case. The cast to KrlEnumerationClass throws if the member is of another KRL type.
        /// </summary>
        private static T ReadEnum<T>(KrlStructClass krlStruct, string member)
        {
            return (T)Enum.Parse(typeof(T), ((KrlEnumerationClass)krlStruct[member]).Value.GetString(), true);
        }

        private static BoxMode ReadBoxMode(KrlEnumerationClass mode)
        {
            // Maps the KRL mode text to BoxMode. The match is exact and case-sensitive; for
            // example "INSIDE_STOP" yields BoxMode.InsideSop, and any other text throws
            // ArgumentOutOfRangeException.
            switch (mode.Value.GetString())
            {
                case "OFF":
                    return BoxMode.Off;
                case "INSIDE":
                    return BoxMode.Inside;
                case "OUTSIDE":
                    return BoxMode.Outside;
                case "INSIDE_STOP":
                    return BoxMode.InsideSop;
                case "OUTSIDE_STOP":
                    return BoxMode.OutsideStop;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode));
            }
        }

        private int[] ReadIntArray(string variableName)
        {
            // Projects every element of the named integer array to its value. The result's length
            // equals the KRL array's element count, for example 3 for $SINGUL_POS.
            return machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>(variableName).Select(x => x.Value).ToArray();
        }

        private bool IsNewBrakeModeAndDelaySetting()
        {
            // With no controller this returns false, so the model behaves as for firmware below
            // 8.5.0 and writes the older brake variables. For example, firmware 8.5.0 or 9.1.0
            // returns true, and 8.4.9 returns false.
            return controller != null && controller.GetFirmwareVersion() >= new Version(8, 5, 0);
        }

        internal bool IsNewSafeRobotHandling()
        {
            // This uses the same null rule with a threshold of 8.5.5, so firmware 8.5.0 through
            // 8.5.4 counts as new for brake settings but old for safe-robot settings.
            return controller != null && controller.GetFirmwareVersion() >= new Version(8, 5, 5);
        }

        public double[,] PolygonalLineForCartesianBreakDistance
        {
            get
            {
                // Copies the 1-based 8-by-2 KRL array into a 0-based double[8, 2], with result[i,
                // j] taken from array[i + 1, j + 1]. For example, result[0, 1] comes from array[1,
                // 2].
                var array = machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$SR_CART_BRK_POLY");
                var result = new double[8, 2];
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        result[i, j] = array[i + 1, j + 1].Value;
                    }
                }

                return result;
            }

            set
            {
                // On firmware 8.5.5 or later the whole write is skipped, including the shape check
                // below, so any array is accepted without effect.
                if (!IsNewSafeRobotHandling())
                {
                    // The value must be two-dimensional with 16 elements in total. The loops below
                    // then copy it into $SR_CART_BRK_POLY by the reverse of the getter's index
                    // shift.
                    if (value.Rank != 2 || value.Length != 16)
                    {
                        throw new IndexOutOfRangeException("Rank must be 2 and Length must be 8 per Rank");
                    }

                    var array = machineDat.CreateArray<KrlRealClass>("$SR_CART_BRK_POLY", 8, 2);

                    for (int j = 0; j < 2; j++)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            array[i + 1, j + 1].Value = value[i, j];
                        }
                    }
                }
            }
        }

        public int ProgramModeBrakeDelay
        {
            get
            {
                // Unlike the other brake delays, this one is not skipped on newer firmware. From
                // 8.5.0 it reads and writes $BRK_DEL, and below that $BRK_DEL_PRO, which Cleanup
                // deletes on newer firmware.
                return machineDat.GetVariable<KrlIntegerClass>(IsNewBrakeModeAndDelaySetting() ? "$BRK_DEL" : "$BRK_DEL_PRO").Value;
            }

            set
            {
                string variableName = IsNewBrakeModeAndDelaySetting() ? "$BRK_DEL" : "$BRK_DEL_PRO";
                machineDat.SetVariable(variableName, value);
            }
        }

        public int PtpDefaultFilter
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$DEF_FLT_PTP").Value;
            }

            set
            {
                machineDat.SetVariable("$DEF_FLT_PTP", value);
            }
        }

        public int RedAccDyn
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$RED_ACC_DYN").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_ACC_DYN", value);
            }
        }

        public int RedCalSd
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$RED_CAL_SD").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_CAL_SD", value);
            }
        }

        public int RedCalSf
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$RED_CAL_SF").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_CAL_SF", value);
            }
        }

        public double RedJusUeb
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$RED_JUS_UEB").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_JUS_UEB", value);
            }
        }

        public double ReducedAccelerationCartesian
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$RED_ACC_CPC").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_ACC_CPC", value);
            }
        }

        public double ReducedVelocityCartesian
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$RED_VEL_CPC").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_VEL_CPC", value);
            }
        }

        public Frame RobRoot
        {
            get
            {
                return machineDat.GetVariable<KrlFrameClass>("$ROBROOT").ToFrame();
            }

            set
            {
                machineDat.CreateFrame("$ROBROOT").SetValues(value.ToArray());
            }
        }

        public double SafeRdcOverrideSafetyFactor
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$SR_TIME_N").Value;
            }

            set
            {
                // Subject to the same 8.5.5 gate as DseMaximumBrakingResponseTime: the write is
                // skipped on newer firmware, and Cleanup deletes $SR_TIME_N.
                if (!IsNewSafeRobotHandling())
                {
                    machineDat.SetVariable("$SR_TIME_N", value);
                }
            }
        }

        public int[] SingularityRobotResponse
        {
            get
            {
                return ReadIntArray("$SINGUL_POS");
            }

            set
            {
                // Recreates $SINGUL_POS with three elements and fills positions 1, 2, 3 in input
                // order. SingularityStatusChange below does the same for $POS_SWB.
                KrlArrayClass<KrlIntegerClass> array = machineDat.CreateArray<KrlIntegerClass>("$SINGUL_POS", 3);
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
            get
            {
                return ReadIntArray("$POS_SWB");
            }

            set
            {
                KrlArrayClass<KrlIntegerClass> array = machineDat.CreateArray<KrlIntegerClass>("$POS_SWB", 3);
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
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$SPEED_LIMIT_TEACH_MODE").Value;
            }

            set
            {
                machineDat.SetVariable("$SPEED_LIMIT_TEACH_MODE", value);
            }
        }

        [Obsolete("Obsolete since KRC4. Use $AXIS_TYPE[] instead.")]
        public bool Spindle
        {
            get
            {
                // Any nonzero stored integer reads as true. The setter writes 1 for true and 0 for
                // false.
                return machineDat.GetVariable<KrlIntegerClass>("$SPINDLE").Value != 0;
            }

            set
            {
                machineDat.SetVariable("$SPINDLE", value ? 1 : 0);
            }
        }

        public int StTolTime
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$ST_TOL_TIME").Value;
            }

            set
            {
                machineDat.SetVariable("$ST_TOL_TIME", value);
            }
        }

        public SupplyVoltage SupplyVoltage
        {
            get
            {
                return (SupplyVoltage)Enum.Parse(typeof(SupplyVoltage), machineDat.GetVariable<KrlEnumerationClass>("$SUPPLY_VOLTAGE").Value.GetString(), true);
            }

            set
            {
                var krlEnum = machineDat.CreateEnumFromType("SUPPLY_VOLTAGE", "$SUPPLY_VOLTAGE");
                // Follows the enum pattern: create from the SUPPLY_VOLTAGE type, then store the
                // .NET member name as the value.
                krlEnum.SetValue(value.ToString());            }
        }

        public int T1ReductionFactor
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$RED_T1").Value;
            }

            set
            {
                machineDat.SetVariable("$RED_T1", value);
            }
        }

        public double TcSym
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$TC_SYM").Value;
            }

            set
            {
                machineDat.SetVariable("$TC_SYM", value);
            }
        }

        public int TechMax
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$TECH_MAX").Value;
            }

            set
            {
                machineDat.SetVariable("$TECH_MAX", value);
            }
        }

        public int TlComVal
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$TL_COM_VAL").Value;
            }

            set
            {
                machineDat.SetVariable("$TL_COM_VAL", value);
            }
        }

        public MaxTool ToolLimits
        {
            get
            {
                return MaxTool.Convert(machineDat.GetVariable<KrlStructClass>("$SR_MAX_TOOL"));
            }

            set
            {
                // The MAXTOOL struct is created and filled only below firmware 8.5.5. On newer
                // firmware the value is ignored, and Cleanup deletes $SR_MAX_TOOL.
                if (!IsNewSafeRobotHandling())
                {
                    var krlStruct = machineDat.CreateStructFromType("MAXTOOL", "$SR_MAX_TOOL", true);
                    value.FillKrlStruct(krlStruct);
                }
            }
        }

        public int TrafoAxisCount
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$TRAFO_AXIS").Value;
            }

            set
            {
                machineDat.SetVariable("$TRAFO_AXIS", value);
            }
        }

        public string Trafoname
        {
            get
            {
                return machineDat.GetVariable<KrlCharArrayClass>("$TRAFONAME").GetString();
            }

            // Like ControllerVersion, $TRAFONAME is recreated as a 32-character array before the
            // string is stored.
            set
            {
                ((machineDat.CreateArray<KrlCharClass>("$TRAFONAME", 32)) as KrlCharArrayClass).SetString(value);
            }
        }

        public Frame TransformationHandToFlange
        {
            get
            {
                return machineDat.GetVariable<KrlFrameClass>("$TFLWP").ToFrame();
            }

            set
            {
                machineDat.CreateFrame("$TFLWP").SetValues(value.ToArray());
            }
        }

        public int VelEncCo
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$VEL_ENC_CO").Value;
            }

            set
            {
                machineDat.SetVariable("$VEL_ENC_CO", value);
            }
        }

        public int WarmupCurrentLimit
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$WARMUP_CURR_LIMIT").Value;
            }

            set
            {
                machineDat.SetVariable("$WARMUP_CURR_LIMIT", value);
            }
        }

        public int WarmupMinFac
        {
            get
            {
                return machineDat.GetVariable<KrlIntegerClass>("$WARMUP_MIN_FAC").Value;
            }

            set
            {
                machineDat.SetVariable("$WARMUP_MIN_FAC", value);
            }
        }

        public double WarmupSlewRate
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$WARMUP_SLEW_RATE").Value;
            }

            set
            {
                machineDat.SetVariable("$WARMUP_SLEW_RATE", value);
            }
        }

        public double WarmupTime
        {
            get
            {
                return machineDat.GetVariable<KrlRealClass>("$WARMUP_TIME").Value;
            }

            set
            {
                machineDat.SetVariable("$WARMUP_TIME", value);
            }
        }

        public WristAxisModelType WristAxisType
        {
            get
            {
                return (WristAxisModelType)Enum.Parse(typeof(WristAxisModelType), machineDat.GetVariable<KrlEnumerationClass>("$WRIST_AXIS").Value.GetString(), true);
            }

            set
            {
                var krlEnum = machineDat.CreateEnumFromType("WRIST_AXIS", "$WRIST_AXIS");
                krlEnum.SetValue(value.ToString());
            }
        }

        public DeltaWorkspace DeltaWorkspace
        { 
            get
            {
                // Converts the $DELTA_WORKSPACE struct through DeltaWorkspace.Convert. The setter
                // creates a DELTA_WORKSPACE struct and lets the value fill it.
                return DeltaWorkspace.Convert(machineDat.GetVariable<KrlStructClass>("$DELTA_WORKSPACE"));
            }

            set
            {
                var krlStruct = machineDat.CreateStructFromType("DELTA_WORKSPACE", "$DELTA_WORKSPACE", true);
                value.FillKrlStruct(krlStruct);
            }
        }
        #region Constructors

        /// <summary>
        /// The controller may be null. The version helpers then report old firmware, and
        /// GetParametersForMachine(int) passes a null version. The dat model is used by every
        /// property, so it must be set before any access.
        /// </summary>
        public MachineDatModel(IKrlDatModel machineDat, IMadaServices madaServices, IDeviceController controller, IDefaultDatCreator defaultCreator)
        {
            this.machineDat = machineDat;
            this.madaServices = madaServices;
            this.controller = controller;
            this.defaultCreator = defaultCreator;

            if (!IsMachineDat())
            {
                throw new InvalidOperationException("Expected machine.dat but got an invalid filemodel");
            }
        }

        #endregion

        public IMachineDatAxisParameters GetParametersForAxis(IKinematicNode kinematicNode)
        {
            // The dat model's axis index is resolved from the kinematic node through the node
            // service, and the call then delegates to the index overload.
            var axisIndex = madaServices
                .GetKinematicNodeService(kinematicNode)
                .GetMachineDatAxisIndex();
            
            return GetParametersForAxis(axisIndex);
        }

        public IMachineDatAxisParameters GetParametersForAxis(int index)
        {
            // Each call builds a new parameter object over the shared dat model. Nothing is
            // cached, and writes through it change the same machine.dat.
            return new MachineDatAxisParameters(machineDat, index);
        }

        public IMachineDatExtKinParameters GetParametersForMachine(IKinematicMachine kinematicMachine)
        {
            // The KRC machine index comes from the kinematic machine's services. Unlike the int
            // overload, this one calls the controller directly for the firmware version.
            var kinematicMachineIndex = madaServices.GetKinematicMachineServices(kinematicMachine)
                .GetKrcMachineIndex(1);

            return new MachineDatExtKinParameters(machineDat, kinematicMachineIndex, controller.GetFirmwareVersion());
        }

        public IMachineDatExtKinParameters GetParametersForMachine(int kinematicMachineIndex)
        {
            // The firmware version is passed on so the ext-kin parameters can choose their
            // variables. With no controller, null is passed.
            return new MachineDatExtKinParameters(machineDat, kinematicMachineIndex, controller?.GetFirmwareVersion());
        }

        public void InitDefaultMachineDat()
        {
            // The default creator receives both this typed view and the raw dat model, so it can
            // fill defaults through the properties above or the model directly.
            defaultCreator.CreateDefaultDat(this, machineDat);
        }

        /// <summary>
        /// Deletes variables according to the controller's firmware version. The setters above
        /// leave these variables untouched on newer firmware, and this call removes any earlier
        /// copies from the model.
        /// </summary>
        public void Cleanup()
        {
            // Example: on firmware 8.6.0 both this block and the brake block run but the 9.0.0
            // block does not. On 8.5.2 only the brake block runs, and with no controller nothing
            // is deleted.
            if (IsNewSafeRobotHandling())
            {
                machineDat.DeleteVariable("$SR_TIME_D");
                machineDat.DeleteVariable("$SR_TIME_N");
                machineDat.DeleteVariable("$SR_MAX_TOOL");
                machineDat.DeleteVariable("$SR_CART_BRK_POLY");
            }

            if (IsNewBrakeModeAndDelaySetting())
            {
                machineDat.DeleteVariable("$BRK_MODE");
                machineDat.DeleteVariable("$BRK_DEL_PRO");
                machineDat.DeleteVariable("$BRK_DEL_COM");
                machineDat.DeleteVariable("$BRK_DEL_EX");
            }

            // Like the two helpers above, this check skips the deletions when there is no
            // controller. Firmware 9.0.0 and later drops the variables
            // deleted below.
            if (controller != null && controller.GetFirmwareVersion() >= new Version(9, 0, 0))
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
