/*
 * Exposes the per-axis machine data of one axis as typed properties, reading and writing the KRL
 * variables held in a shared dat model. Each instance keeps only the model and a 1-based axis
 * index, where 1 to 6 are robot axes and 7 to 12 are external axes, so every get and set goes
 * straight to the model. Per-axis values sit either in arrays indexed by the axis number or in
 * integer bitmasks where bit (axisIndex - 1) belongs to the axis. A few values are stored per
 * external axis and are first shifted down by six. Several instances built on the same model share
 * these arrays and masks.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.Parameters
{
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.KrcTypes;

    public class MachineDatAxisParameters : IMachineDatAxisParameters
    {
        #region Fields

        /// <summary>
        /// Slot 0 of a home-position result comes from a single E6 axis variable and slots 1 to 5
        /// come from a separate array, giving six values.
        /// </summary>
        private const int HomePositionsCount = 6;
        private const int RobotAxisCount = 6;

        /// <summary>
        /// Holds the 1-based axis number, with 1 to 6 for robot axes and 7 to 12 for external axes.
        /// It selects array elements, bit positions and E6 axis components.
        /// </summary>
        private readonly int axisIndex;
        /// <summary>
        /// The model all properties read and write. Getters fetch variables with GetVariable, and
        /// most setters obtain their array through CreateArray with 12 elements so that robot and
        /// external axes share one layout.
        /// </summary>
        private readonly IKrlDatModel machineDat;

        #endregion

        #region Constructor

        /// <summary>
        /// The index is stored unchecked. An out-of-range value only shows up when an accessor uses
        /// it, for example as an exception from GetWorkspaceAxisIdentifier or as a zero result from
        /// the home-position switches.
        /// </summary>
        public MachineDatAxisParameters(IKrlDatModel machineDat, int axisIndex)
        {
            this.machineDat = machineDat;
            this.axisIndex = axisIndex;
        }

        #endregion

        #region Properties

        public int AccelerationRampReductionFactor
        {
            get
            {
                // The getter indexes the array with the 1-based axis number directly, and the
                // other simple array properties below follow the same pattern.
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_OV")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var redAccOv = this.machineDat.CreateArray<KrlIntegerClass>("$RED_ACC_OV", RobotAxisCount * 2);
                redAccOv[this.axisIndex].SetValue(value);
            }
        }

        public int AxialAccelerationReductionFactor
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_AXC")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var redAccAxc = this.machineDat.CreateArray<KrlIntegerClass>("$RED_ACC_AXC", RobotAxisCount * 2);
                redAccAxc[this.axisIndex].SetValue(value);
            }
        }

        public int AxialVelocityReductionFactor
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_VEL_AXC")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var redVelAxc = this.machineDat.CreateArray<KrlIntegerClass>("$RED_VEL_AXC", RobotAxisCount * 2);
                redVelAxc[this.axisIndex].SetValue(value);
            }
        }

        public IEnumerable<AxisCoupling> AxisCouplings
        {
            get
            {
                // Robot and external axes keep their couplings in separate two-dimensional tables,
                // and the table is picked before the index is made local.
                var coupComp = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>(this.IsRobotAxis() ? "$COUP_COMP" : "$EXCOUP_COMP");
                var localAxisIndex = this.axisIndex;
                if (!this.IsRobotAxis())
                {
                    // External axes address their table with a local number, so for example axis 8
                    // becomes row 2.
                    localAxisIndex -= RobotAxisCount;
                }

                // Columns 1 to 6 are scanned and the diagonal is skipped, since an axis is not
                // coupled to itself. Being an iterator, the table is read lazily on each
                // enumeration, not when the property is read.
                for (var i = 1; i < 7; i++)
                {
                    if (i != localAxisIndex)
                    {
                        var couplingStruct = coupComp[localAxisIndex, i];
                        var couplingNumerator = couplingStruct.GetTypedValue<int>("N");
                        var couplingDenominator = couplingStruct.GetTypedValue<int>("D");
                        // A factor of N = 0 over D = 1 is a zero ratio and counts as no coupling,
                        // so only other entries are yielded. For example, 1/2 is returned, while
                        // 0/1 is skipped.
                        if (couplingNumerator != 0 || couplingDenominator != 1)
                        {
                            yield return new AxisCoupling
                            {
                                AxisIndex1 = localAxisIndex,
                                AxisIndex2 = i,
                                CouplingFactor = new Fra { D = couplingDenominator, N = couplingNumerator }
                            };
                        }
                    }
                }
            }

            // Only the couplings passed in are written, and other table cells keep their values.
            // Clearing a coupling therefore needs an explicit entry with N = 0 and D = 1.
            set
            {
                var coupComp = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>(this.IsRobotAxis() ? "$COUP_COMP" : "$EXCOUP_COMP");
                var localAxisIndex = this.axisIndex;
                if (!this.IsRobotAxis())
                {
                    localAxisIndex -= RobotAxisCount;
                }

                foreach (var axisCoupling in value)
                {
                    if (axisCoupling.AxisIndex1 != localAxisIndex)
                    {
                        // The check runs per item during the loop, so couplings before the first
                        // mismatching item have already been written when this throws.
                        throw new InvalidOperationException("AxisCoupling is not valid (AxisIndex1 != axisIndex)");
                    }

                    var couplingStruct = coupComp[axisCoupling.AxisIndex1, axisCoupling.AxisIndex2];
                    couplingStruct.SetValue("D", axisCoupling.CouplingFactor.D);
                    couplingStruct.SetValue("N", axisCoupling.CouplingFactor.N);
                }
            }
        }

        public bool JoggingPossible
        {
            get
            {
                var joggingPossible = this.machineDat.GetVariable<KrlIntegerClass>("$ACTIVE_AXIS_MASK");
                // The whole mask is read each time, and the bit test is shared with the static
                // helper below.
                return MachineDatAxisParameters.IsJoggingPossible(joggingPossible.Value, this.axisIndex);
            }

            // The value is read-only through this class.
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool AxisIsSimulated
        {
            get
            {
                var simulatedAxis = this.machineDat.GetVariable<KrlIntegerClass>("$SIMULATED_AXIS");
                // Tests bit (axisIndex - 1). For example, axis 3 uses mask 4, so a mask value of 6
                // reports axis 3 as simulated.
                return (simulatedAxis.Value & (uint)Math.Pow(2, this.axisIndex - 1)) > 0;
            }

            set
            {
                // If the variable is absent, it is created as 0 first so the bit operation has a
                // base value.
                var simulatedAxis = this.machineDat.GetVariable<KrlIntegerClass>("$SIMULATED_AXIS") ?? this.machineDat.SetVariable("$SIMULATED_AXIS", 0);
                var calculatedValue = (uint)Math.Pow(2, this.axisIndex - 1);
                if (value)
                {
                    // Setting ORs in the axis bit and clearing ANDs with its complement, so bits
                    // of other axes are kept. The uint casts let the complement cover all 32 bits.
                    simulatedAxis.SetValue((int)((uint)simulatedAxis.Value | calculatedValue));
                }
                else
                {
                    simulatedAxis.SetValue((int)((uint)simulatedAxis.Value & ~calculatedValue));
                }
            }
        }

        public double AxisJerk
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$AXIS_JERK")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var axisJerk = this.machineDat.CreateArray<KrlRealClass>("$AXIS_JERK", RobotAxisCount * 2);
                axisJerk[this.axisIndex].SetValue(value);
            }
        }

        public double AxisSpecificIncrement
        {
            get
            {
                // Robot axes index $INC_AXIS with the axis number, and external axes index
                // $INC_EXTAX with the local number. For example, axis 9 reads element 3 of
                // $INC_EXTAX.
                return this.IsRobotAxis() ? this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$INC_AXIS")[this.axisIndex].Value : this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$INC_EXTAX")[this.axisIndex - RobotAxisCount].Value;
            }

            set
            {
                if (this.IsRobotAxis())
                {
                    this.machineDat.CreateArray<KrlRealClass>("$INC_AXIS", RobotAxisCount * 2)[this.axisIndex].SetValue(value);
                }
                else
                {
                    this.machineDat.CreateArray<KrlRealClass>("$INC_EXTAX", RobotAxisCount * 2)[this.axisIndex - RobotAxisCount].SetValue(value);
                }
            }
        }

        public AxisTypeEnum AxisType
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$AXIS_TYPE")[this.axisIndex].Value;
                // The stored integer is cast straight to the enum, while the setter below writes
                // the fixed codes chosen per case.
                return (AxisTypeEnum)result;
            }

            set
            {
                var axisType = this.machineDat.CreateArray<KrlIntegerClass>("$AXIS_TYPE", RobotAxisCount * 2);
                switch (value)
                {
                    case AxisTypeEnum.Linear:
                        axisType[this.axisIndex].SetValue(1);
                        break;

                    case AxisTypeEnum.Rotation:
                        axisType[this.axisIndex].SetValue(3);
                        break;

                    case AxisTypeEnum.Swivel:
                        axisType[this.axisIndex].SetValue(5);
                        break;

                    default:
                        // Any enum value outside the three handled cases is rejected before
                        // anything is written.
                        throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        public Direction CalibrationDirection
        {
            get
            {
                var dirCalVar = this.machineDat.GetVariable<KrlIntegerClass>("$DIR_CAL");
                // A set bit means Negative and a clear bit means Positive. For example, axis 2
                // checks mask 2.
                var dirCal = (dirCalVar.Value & (int)Math.Pow(2, this.axisIndex - 1)) > 0 ? Direction.Negative : Direction.Positive;
                return dirCal;
            }

            set
            {
                // If the variable is absent, it is seeded with 255, which has bits 0 to 7 set, so
                // axes 1 to 8 start out Negative before this axis's bit is changed.
                var dirCalVar = this.machineDat.GetVariable<KrlIntegerClass>("$DIR_CAL") ?? this.machineDat.SetVariable("$DIR_CAL", 255);
                var calculatedValue = (uint)Math.Pow(2, this.axisIndex - 1);
                if (value == Direction.Positive)
                {
                    dirCalVar.SetValue((int)((uint)dirCalVar.Value & ~calculatedValue));
                }
                else
                {
                    dirCalVar.SetValue((int)((uint)dirCalVar.Value | calculatedValue));
                }
            }
        }

        public double CommandRationalSpeedLimit
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$COM_VAL_MI")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var comValMi = this.machineDat.CreateArray<KrlRealClass>("$COM_VAL_MI", RobotAxisCount * 2);
                comValMi[this.axisIndex].SetValue(value);
            }
        }

        public bool ExtAxisOnlyBeMovedAsynchron
        {
            get
            {
                var exAxAsync = this.machineDat.GetVariable<KrlIntegerClass>("$EX_AX_ASYNC");
                // The bit index is counted from the first external axis, so axis 7 uses mask 1 and
                // axis 9 uses mask 4. For a robot axis the exponent is negative, the power casts
                // to 0, and the getter returns false.
                return (exAxAsync.Value & (uint)Math.Pow(2, this.axisIndex - RobotAxisCount - 1)) > 0;
            }

            set
            {
                // Only axes 7 and above are accepted, because robot axes have no bit in this mask.
                if (this.axisIndex < RobotAxisCount + 1)
                {
                    throw new IndexOutOfRangeException("The property ExtAxisOnlyBeMovedAsynchron can only be set for external axis.");
                }

                // If the variable is absent, it is seeded with 8 before the axis bit is ORed in or
                // cleared.
                var exAxAsync = this.machineDat.GetVariable<KrlIntegerClass>("$EX_AX_ASYNC") ?? this.machineDat.SetVariable("$EX_AX_ASYNC", 8);
                var calculatedValue = (uint)Math.Pow(2, this.axisIndex - RobotAxisCount - 1);
                if (value)
                {
                    exAxAsync.SetValue((int)((uint)exAxAsync.Value | calculatedValue));
                }
                else
                {
                    exAxAsync.SetValue((int)((uint)exAxAsync.Value & ~calculatedValue));
                }
            }
        }

        public bool AsyncT1Fast
        {
            get
            {
                var exAxAsync = this.machineDat.GetVariable<KrlIntegerClass>("$ASYNC_T1_FAST");
                // Uses the same external-axis bit numbering as ExtAxisOnlyBeMovedAsynchron, so
                // axis 8 uses mask 2.
                return (exAxAsync.Value & (uint)Math.Pow(2, this.axisIndex - RobotAxisCount - 1)) > 0;
            }

            set
            {
                if (this.axisIndex < RobotAxisCount + 1)
                {
                    throw new IndexOutOfRangeException("The property AsyncT1Fast can only be set for external axis.");
                }

                // Unlike the asynchronous-axis setter, this one seeds no default and uses the
                // variable as the model returns it.
                var exAxAsync = this.machineDat.GetVariable<KrlIntegerClass>("$ASYNC_T1_FAST");
                var calculatedValue = (uint)Math.Pow(2, this.axisIndex - RobotAxisCount - 1);
                if (value)
                {
                    exAxAsync.SetValue((int)((uint)exAxAsync.Value | calculatedValue));
                }
                else
                {
                    exAxAsync.SetValue((int)((uint)exAxAsync.Value & ~calculatedValue));
                }
            }
        }

        /// <summary>
        /// Neither reading nor writing is supported through this class.
        /// </summary>
        public double GVelCal
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public double[] HomePositionTolerances
        {
            get
            {
                var result = new double[HomePositionsCount];
                for (var i = 0; i < HomePositionsCount; i++)
                {
                    // Slot 0 comes from $H_POS_TOL and slots 1 to 5 come from $H_AXIS_TOL[1..5].
                    // In each case the component matching the axis is taken.
                    var tol = i == 0 ? this.machineDat.GetVariable<KrlE6AxisClass>("$H_POS_TOL") : this.machineDat.GetVariable<KrlArrayClass<KrlE6AxisClass>>("$H_AXIS_TOL")[i];
                    // An axis number outside 1 to 12 matches no case, and that slot stays 0.
                    switch (this.axisIndex)
                    {
                        case 1: result[i] = tol.A1; break;
                        case 2: result[i] = tol.A2; break;
                        case 3: result[i] = tol.A3; break;
                        case 4: result[i] = tol.A4; break;
                        case 5: result[i] = tol.A5; break;
                        case 6: result[i] = tol.A6; break;
                        case 7: result[i] = tol.E1; break;
                        case 8: result[i] = tol.E2; break;
                        case 9: result[i] = tol.E3; break;
                        case 10: result[i] = tol.E4; break;
                        case 11: result[i] = tol.E5; break;
                        case 12: result[i] = tol.E6; break;
                    }
                }

                return result;
            }

            set
            {
                var count = 0;
                // The elements are written in order with no length check. Element 0 goes to
                // $H_POS_TOL, and element k goes to element k of a 5-entry $H_AXIS_TOL.
                foreach (var position in value)
                {
                    // Each step fetches the target afresh and changes only this axis's component,
                    // so other axes' components in the same E6 value are left as they were.
                    var tol = count == 0 ? this.machineDat.CreateE6Axis("$H_POS_TOL") : this.machineDat.CreateArray<KrlE6AxisClass>("$H_AXIS_TOL", 5)[count];
                    if (this.axisIndex == 1) { tol.A1 = position; }
                    else if (this.axisIndex == 2) { tol.A2 = position; }
                    else if (this.axisIndex == 3) { tol.A3 = position; }
                    else if (this.axisIndex == 4) { tol.A4 = position; }
                    else if (this.axisIndex == 5) { tol.A5 = position; }
                    else if (this.axisIndex == 6) { tol.A6 = position; }
                    else if (this.axisIndex == 7) { tol.E1 = position; }
                    else if (this.axisIndex == 8) { tol.E2 = position; }
                    else if (this.axisIndex == 9) { tol.E3 = position; }
                    else if (this.axisIndex == 10) { tol.E4 = position; }
                    else if (this.axisIndex == 11) { tol.E5 = position; }
                    else if (this.axisIndex == 12) { tol.E6 = position; }

                    count++;
                }
            }
        }

        public double[] HomePositions
        {
            get
            {
                var result = new double[HomePositionsCount];
                for (var i = 0; i < HomePositionsCount; i++)
                {
                    // Follows the same slot layout as HomePositionTolerances: $H_POS in slot 0 and
                    // $AXIS_HOME[1..5] in slots 1 to 5.
                    var tol = i == 0 ? this.machineDat.GetVariable<KrlE6AxisClass>("$H_POS") : this.machineDat.GetVariable<KrlArrayClass<KrlE6AxisClass>>("$AXIS_HOME")[i];
                    switch (this.axisIndex)
                    {
                        case 1: result[i] = tol.A1; break;
                        case 2: result[i] = tol.A2; break;
                        case 3: result[i] = tol.A3; break;
                        case 4: result[i] = tol.A4; break;
                        case 5: result[i] = tol.A5; break;
                        case 6: result[i] = tol.A6; break;
                        case 7: result[i] = tol.E1; break;
                        case 8: result[i] = tol.E2; break;
                        case 9: result[i] = tol.E3; break;
                        case 10: result[i] = tol.E4; break;
                        case 11: result[i] = tol.E5; break;
                        case 12: result[i] = tol.E6; break;
                    }
                }

                return result;
            }

            set
            {
                var count = 0;
                foreach (var position in value)
                {
                    // The array length RobotAxisCount - 1 is 5, which matches the five extra home
                    // positions after $H_POS.
                    var tol = count == 0 ? this.machineDat.CreateE6Axis("$H_POS") : this.machineDat.CreateArray<KrlE6AxisClass>("$AXIS_HOME", RobotAxisCount - 1)[count];
                    if (this.axisIndex == 1) { tol.A1 = position; }
                    else if (this.axisIndex == 2) { tol.A2 = position; }
                    else if (this.axisIndex == 3) { tol.A3 = position; }
                    else if (this.axisIndex == 4) { tol.A4 = position; }
                    else if (this.axisIndex == 5) { tol.A5 = position; }
                    else if (this.axisIndex == 6) { tol.A6 = position; }
                    else if (this.axisIndex == 7) { tol.E1 = position; }
                    else if (this.axisIndex == 8) { tol.E2 = position; }
                    else if (this.axisIndex == 9) { tol.E3 = position; }
                    else if (this.axisIndex == 10) { tol.E4 = position; }
                    else if (this.axisIndex == 11) { tol.E5 = position; }
                    else if (this.axisIndex == 12) { tol.E6 = position; }

                    count++;
                }
            }
        }

        public double[] WorkspacePositivePositions
        {
            get
            {
                // Axes above 12 have no workspace fields, so the getter returns null instead of
                // throwing.
                if (this.axisIndex > 12)
                {
                    return null;
                }

                var axworkspace = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$AXWORKSPACE");
                var result = new List<double>(axworkspace.Length);
                // One value is returned per workspace entry, taken from the field named for this
                // axis and direction, such as "A3_P" for axis 3.
                foreach (var axisWorkspace in axworkspace)
                {
                    var axisId = GetWorkspaceAxisIdentifier(this.axisIndex, Direction.Positive);
                    result.Add(axisWorkspace.GetTypedValue<double>(axisId));
                }

                return result.ToArray();
            }

            set
            {
                // For axes above 12 the setter does nothing.
                if (this.axisIndex > 12)
                {
                    return;
                }

                var axworkspace = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$AXWORKSPACE");
                // Input element k is written to workspace entry k + 1, because the struct array is
                // addressed from 1. The array length is not checked against the number of
                // workspace entries.
                for (var positionIndex = 0; positionIndex < value.Length; positionIndex++)
                {
                    // NaN marks a position to leave unchanged, so callers can update only some
                    // workspaces.
                    if (!double.IsNaN(value[positionIndex]))
                    {
                        var axisId = GetWorkspaceAxisIdentifier(this.axisIndex, Direction.Positive);
                        var axisWorkspace = axworkspace[positionIndex + 1];
                        axisWorkspace.SetValue(axisId, value[positionIndex]);
                    }
                }
            }
        }

        public double[] WorkspaceNegativePositions
        {
            get
            {
                if (this.axisIndex > 12)
                {
                    return null;
                }

                var axworkspace = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$AXWORKSPACE");
                var result = new List<double>(axworkspace.Length);
                foreach (var axisWorkspace in axworkspace)
                {
                    // Uses the negative field for this axis, for example "E2_N" for axis 8.
                    var axisId = GetWorkspaceAxisIdentifier(this.axisIndex, Direction.Negative);
                    result.Add(axisWorkspace.GetTypedValue<double>(axisId));
                }

                return result.ToArray();
            }

            set
            {
                if (this.axisIndex > 12)
                {
                    return;
                }

                var axworkspace = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$AXWORKSPACE");
                for (var positionIndex = 0; positionIndex < value.Length; positionIndex++)
                {
                    // As with the positive limits, a NaN entry leaves the stored value unchanged.
                    if (!double.IsNaN(value[positionIndex]))
                    {
                        var axisId = GetWorkspaceAxisIdentifier(this.axisIndex, Direction.Negative);
                        var axisWorkspace = axworkspace[positionIndex + 1];
                        axisWorkspace.SetValue(axisId, value[positionIndex]);
                    }
                }
            }
        }

        public double JerkMa
        {
            get
            {
                var jerkMa = this.machineDat.GetVariable<KrlStructClass>("$JERK_MA");
                // The stored struct is converted to a JerkStruc, and its E6 axis part is read with
                // the node name, such as "A4" or "E1".
                var jerkStruc = JerkStruc.Convert(jerkMa);
                var nodeIdentifier = this.GetNodeIdentifier(this.axisIndex);
                var result = jerkStruc.Ax.GetValue(nodeIdentifier);
                return result;
            }

            set
            {
                var jerkMa = this.machineDat.GetVariable<KrlStructClass>("$JERK_MA");
                // The edit is made on the converted object, its Ax value is assigned back, and
                // FillStruct then writes the converted values into the model's $JERK_MA struct.
                var jerkStruc = JerkStruc.Convert(jerkMa);
                var e6Axis = jerkStruc.Ax;
                var nodeIdentifier = this.GetNodeIdentifier(this.axisIndex);
                e6Axis.SetValue(nodeIdentifier, value);
                jerkStruc.Ax = e6Axis;
                jerkStruc.FillStruct(jerkMa);
            }
        }

        public double Mame
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$MAMES")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var mames = this.machineDat.CreateArray<KrlRealClass>("$MAMES", RobotAxisCount * 2);
                mames[this.axisIndex].SetValue(value);
            }
        }

        public double MasteringVelocity
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$VEL_AX_JUS")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var velAxJus = this.machineDat.CreateArray<KrlRealClass>("$VEL_AX_JUS", RobotAxisCount * 2);
                velAxJus[this.axisIndex].SetValue(value);
            }
        }

        public double MaximumApproximationDistance
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$APO_DIS_PTP")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var apoDisPtp = this.machineDat.CreateArray<KrlRealClass>("$APO_DIS_PTP", RobotAxisCount * 2);
                apoDisPtp[this.axisIndex].SetValue(value);
            }
        }

        public double MaximumMasteringDistance
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$L_EMT_MAX")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var lEmtMax = this.machineDat.CreateArray<KrlRealClass>("$L_EMT_MAX", RobotAxisCount * 2);
                lEmtMax[this.axisIndex].SetValue(value);
            }
        }

        public Fra MotorAxisGearRatio
        {
            get
            {
                var ratMotAx = this.machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$RAT_MOT_AX");
                // The numerator and denominator are read as separate struct fields and cast to
                // int.
                var result = new Fra { D = (int)ratMotAx[this.axisIndex].GetValue("D"), N = (int)ratMotAx[this.axisIndex].GetValue("N") };
                return result;
            }

            set
            {
                // The setter asks for an array of FRA structs so that each element has N and D
                // fields to set.
                var ratMotAx = this.machineDat.CreateArray<KrlStructClass>("$RAT_MOT_AX", "FRA", RobotAxisCount * 2);
                ratMotAx[this.axisIndex].SetValue("N", value.N);
                ratMotAx[this.axisIndex].SetValue("D", value.D);
            }
        }

        public double NegativeSoftEndSwitch
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$SOFTN_END")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var softNEnd = this.machineDat.CreateArray<KrlRealClass>("$SOFTN_END", RobotAxisCount * 2);
                softNEnd[this.axisIndex].SetValue(value);
            }
        }

        public double NominalMotorVelocity
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$VEL_AXIS_MA")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var velAxisMa = this.machineDat.CreateArray<KrlRealClass>("$VEL_AXIS_MA", RobotAxisCount * 2);
                velAxisMa[this.axisIndex].SetValue(value);
            }
        }

        public int PositioningTime
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$TIME_POS")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var timePos = this.machineDat.CreateArray<KrlIntegerClass>("$TIME_POS", RobotAxisCount * 2);
                timePos[this.axisIndex].SetValue(value);
            }
        }

        public double PositioningWindow
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$IN_POS_MA")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var inPosMa = this.machineDat.CreateArray<KrlRealClass>("$IN_POS_MA", RobotAxisCount * 2);
                inPosMa[this.axisIndex].SetValue(value);
            }
        }

        public double PositiveSoftEndSwitch
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$SOFTP_END")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var timePos = this.machineDat.CreateArray<KrlRealClass>("$SOFTP_END", RobotAxisCount * 2);
                timePos[this.axisIndex].SetValue(value);
            }
        }

        public int RedAccEmx
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_EMX")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var redAccEmx = this.machineDat.CreateArray<KrlIntegerClass>("$RED_ACC_EMX", RobotAxisCount * 2);
                redAccEmx[this.axisIndex].SetValue(value);
            }
        }

        public Direction RotationDirection
        {
            get
            {
                var axisDir = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$AXIS_DIR");
                // Only -1 reads as Negative, and any other stored value, including 0, reads as
                // Positive.
                var result = axisDir[this.axisIndex].Value == -1 ? Direction.Negative : Direction.Positive;
                return result;
            }

            set
            {
                var axisDir = this.machineDat.CreateArray<KrlIntegerClass>("$AXIS_DIR", RobotAxisCount * 2);
                if (value == Direction.Positive)
                {
                    axisDir[this.axisIndex].SetValue(1);
                }
                else
                {
                    axisDir[this.axisIndex].SetValue(-1);
                }
            }
        }

        public Spin SpindelParameters
        {
            get
            {
                // The three spindle structs are checked in the order A, B, C, and the first whose
                // SPIN_AXIS equals this axis number wins.
                var spinIdentifier = "$SPIN_A";
                var spin = this.machineDat.GetVariable<KrlStructClass>(spinIdentifier);
                var spinAxis = (KrlIntegerClass)spin["SPIN_AXIS"];
                if (spinAxis.Value == this.axisIndex)
                {
                    return new Spin(spin);
                }

                spinIdentifier = "$SPIN_B";
                spin = this.machineDat.GetVariable<KrlStructClass>(spinIdentifier);
                spinAxis = (KrlIntegerClass)spin["SPIN_AXIS"];
                if (spinAxis.Value == this.axisIndex)
                {
                    return new Spin(spin);
                }

                spinIdentifier = "$SPIN_C";
                spin = this.machineDat.GetVariable<KrlStructClass>(spinIdentifier);
                spinAxis = (KrlIntegerClass)spin["SPIN_AXIS"];
                if (spinAxis.Value == this.axisIndex)
                {
                    return new Spin(spin);
                }

                // When no spindle struct names this axis, a default Spin is returned instead of
                // null.
                return new Spin();
            }

            set
            {
                // The setter writes the same parameters into all three spindle structs, whatever
                // axis each one named before.
                var spin = this.machineDat.CreateStructFromType("SPIN", "$SPIN_A", true);
                value.FillStruct(spin);
                var spin1 = this.machineDat.CreateStructFromType("SPIN", "$SPIN_B", true);
                value.FillStruct(spin1);
                var spin2 = this.machineDat.CreateStructFromType("SPIN", "$SPIN_C", true);
                value.FillStruct(spin2);
            }
        }

        public double StandstillDetectionVelTolerance
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlRealClass>>("$ST_TOL_VEL")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var stTolVel = this.machineDat.CreateArray<KrlRealClass>("$ST_TOL_VEL", RobotAxisCount * 2);
                stTolVel[this.axisIndex].SetValue(value);
            }
        }

        /// <summary>
        /// Write-only: the getter throws, and the setter fills the $TRP_A struct.
        /// </summary>
        public TrpSpin TrapezParameters
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                var trpspin = this.machineDat.CreateStructFromType("TRPSPIN", "$TRP_A", true);
                value.FillStruct(trpspin);
            }
        }

        public int VelCpt1Ma
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$VEL_CPT1_MA")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var timePos = this.machineDat.CreateArray<KrlIntegerClass>("$VEL_CPT1_MA", RobotAxisCount * 2);
                timePos[this.axisIndex].SetValue(value);
            }
        }

        /// <summary>
        /// Write-only: reading is not supported, while writing stores the value at this axis's
        /// position in $VEL_FILT.
        /// </summary>
        public double VelFilt
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                var velFilt = this.machineDat.CreateArray<KrlRealClass>("$VEL_FILT", RobotAxisCount * 2);
                velFilt[this.axisIndex].SetValue(value);
            }
        }

        public int VelMotMon
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$VEL_MOT_MON")[this.axisIndex].Value;
                return result;
            }

            set
            {
                var velMotMon = this.machineDat.CreateArray<KrlIntegerClass>("$VEL_MOT_MON", RobotAxisCount * 2);
                velMotMon[this.axisIndex].SetValue(value);
            }
        }

        public int? VelocityEcoReduction
        {
            get
            {
                // The null-conditional chain yields null when the array or the element is missing,
                // instead of throwing.
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_VEL_ECO_LEVEL")?[this.axisIndex]?.Value;
                return result;
            }

            set
            {
                var velMotMon = this.machineDat.CreateArray<KrlIntegerClass>("$RED_VEL_ECO_LEVEL", RobotAxisCount * 2);
                // The nullable value is cast to int, so assigning null throws
                // InvalidOperationException before anything is written.
                velMotMon[this.axisIndex].SetValue((int)value);
            }
        }

        public int? AccelerationEcoReduction
        {
            get
            {
                var result = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$RED_ACC_ECO_LEVEL")?[this.axisIndex]?.Value;
                return result;
            }

            set
            {
                var velMotMon = this.machineDat.CreateArray<KrlIntegerClass>("$RED_ACC_ECO_LEVEL", RobotAxisCount * 2);
                velMotMon[this.axisIndex].SetValue(value);
            }
        }

        public int MasteringSequence
        {
            get
            {
                var seqCalVariable = this.machineDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("$SEQ_CAL");
                // Each step entry is a bitmask of axes. The result is the 0-based position of the
                // first entry containing this axis's bit, plus one, which is 0 when no entry has
                // it. For example, for axis 2 (bit 2) and entries 1, 2, … the result is 2.
                var result = seqCalVariable.Select(x => x.GetValue()).OfType<int>().ToList()
                                           .FindIndex(v => MachineDatAxisParameters.IsAxisBitSet(v, this.axisIndex)) + 1;

                return result;
            }

            set
            {
                var seqCal = this.machineDat.CreateArray<KrlIntegerClass>("$SEQ_CAL", RobotAxisCount * 2);
                // This axis's bit is stored as an integer value. The whole step entry is replaced,
                // and other axes' bits in that step are dropped.
                var calculatedValue = (int)Math.Pow(2, this.axisIndex - 1);
                // The value is used directly as the array index of the step entry to overwrite.
                var calValue = seqCal[value];
                calValue.SetValue(calculatedValue);
                // After the value changes, the entry's output style is set to Default.
                calValue.OutputStyle = OutputStyle.Default;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps an axis and a direction to a workspace field name. For example, axis 3 with
        /// Negative gives "A3_N", and axis 8 with Positive gives "E2_P".
        /// </summary>
        internal static string GetWorkspaceAxisIdentifier(int axisIndex, Direction direction)
        {
            // Only 1 to 12 are valid, because the names exist for six robot axes and six external
            // axes.
            if ((axisIndex <= 0) || (12 < axisIndex))
            {
                throw new ArgumentOutOfRangeException("axisIndex", "Only axis indicies between 1 and 12 are allowed.");
            }

            var axis = axisIndex <= RobotAxisCount ? "A" : "E";
            // External axes are renumbered from 1, so axis 12 becomes E6.
            var number = axisIndex > RobotAxisCount ? axisIndex - RobotAxisCount : axisIndex;

            var sign = direction == Direction.Positive ? "P" : "N";
            var answer = $"{axis}{number}_{sign}";
            return answer;
        }

        internal static bool IsJoggingPossible(int value, int axisIndex)
        {
            // Tests bit (axisIndex - 1) of the mask. For example, axis 4 uses mask 8, so a value
            // of 10 (binary 1010) returns true.
            return (value & (uint)Math.Pow(2, axisIndex - 1)) > 0;
        }
 
        /// <summary>
        /// Builds the E6 axis component name. For example, axis 5 gives "A5" and axis 11 gives
        /// "E5", while numbers above 12 throw.
        /// </summary>
        private string GetNodeIdentifier(int axisId)
        {
            if (axisId <= RobotAxisCount)
            {
                return "A" + axisId;
            }
            else if (axisId <= 2 * RobotAxisCount)
            {
                return "E" + (axisId - RobotAxisCount);
            }
            else
            {
                throw new ArgumentOutOfRangeException("axisId");
            }
        }

        private bool IsRobotAxis()
        {
            // Axis numbers up to 6 count as robot axes, and everything above is treated as
            // external.
            return this.axisIndex <= RobotAxisCount;
        }

        /// <summary>
        /// Runs the same bit test as IsJoggingPossible and is used by MasteringSequence to find
        /// which step contains the axis.
        /// </summary>
        internal static bool IsAxisBitSet(int value, int axisId)
        {
            return (value & (uint)Math.Pow(2, axisId - 1)) > 0;
        }

        #endregion
    }
}
