/*
 * Reads robot and external-machine settings from a KRL data file and turns them into model objects
 * and numbers. LoadModule parses the file, and it reports any syntax error as an
 * InvalidMachineConfigException. Each getter then looks up a named system variable in Module,
 * which the base class supplies, through its declaration list or symbol table. It reads aggregate
 * components or indexed array initializations and converts them. The isExternalMachine flag, fixed
 * at construction, decides how the file is parsed and whether axes are named A… or E…. Optional
 * values fall back to a caller's delegate or a built-in default, while required ones throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;
using ConstantAggregate = BelneVel.Krl2.ObjectModel.ConstantAggregate; 
using IConstant = BelneVel.Krl2.Contracts.IKrlConstant;
using Frame = Landalia.MachineConfig.Model.Frame;
using BelneVel.Krl2;
using BelneVel.Krl2.Interfaces;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Represents the MACHINE.DAT for robots and external machines.
    /// </summary>
    public partial class MachineDat : DatFile, IMachineDat
    {
        /// <summary>
        /// Set only by the constructor. It selects the parse path in LoadModule, the coupling
        /// variable name, and the A/E prefix used for axis component names throughout.
        /// </summary>
        private readonly bool isExternalMachine;

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineDat"/> class.
        /// </summary>
        /// <param name="fileInfo">The machine.dat file info.</param>
        /// <param name="isExternalMachine">true if externalmachine.dat; otherwise false.</param>
        public MachineDat(IFileInfo fileInfo, bool isExternalMachine) : base(fileInfo)
        {
            this.isExternalMachine = isExternalMachine;
        }

        /// <inheritdoc/>
        public override T GetValueOrDefault<T>(string variableName, int axisNumber)
        {
            // The default is only computed when the value is absent, through GetDefaultValue. The
            // (T) unboxing cast needs T to match the boxed default exactly: $TIME_POS yields an
            // int, so it must be requested as int, not double.
            return GetValueOrDefault(variableName, axisNumber, () => (T)GetDefaultValue<T>(variableName, axisNumber));
        }

        /// <inheritdoc/>
        public IEnumerable<AxisCoupling> GetAxisCouplings(int axisNumber)
        {
            // Robot and external files declare the coupling matrix under different names. The name
            // is matched case-insensitively below.
            var variableName = isExternalMachine ? "$EXCOUP_COMP" : "$COUP_COMP";

            // Each matrix element is its own array initialization, such as $COUP_COMP[3,2].
            // Because of this, all of them are gathered and then filtered by their indices.
            var couplingsDeclarations = Module.DeclarationList
                .GetDeclarations<IKrlArrayInitialization>()
                .Where(x => string.Equals(x.ArrayName, variableName, StringComparison.InvariantCultureIgnoreCase));

            foreach (var couplingDeclaration in couplingsDeclarations)
            {
                // The first index is the axis being queried and the second is the axis it is
                // coupled to. Entries with no second index, or whose second index equals the axis
                // itself (the diagonal), are skipped.
                if (couplingDeclaration.IdentifierReference.GetIndex(0) == axisNumber)
                {
                    var couplingAxisNumber = couplingDeclaration.IdentifierReference.GetIndex(1);

                    if (couplingAxisNumber != null && couplingAxisNumber != axisNumber)
                    {
                        // For example, $COUP_COMP[3,2]={N 1,D 5} queried for axis 3 yields
                        // CouplingAxisNumber 2 and CouplingFactor 1/5. ConvertToFraction throws if
                        // the value is not an N/D aggregate.
                        yield return new AxisCoupling
                        {
                            CouplingAxisNumber = couplingAxisNumber.Value,
                            CouplingFactor =
                                ConvertToFraction(couplingDeclaration.Constant, $"{variableName}[{axisNumber}]")
                        };
                    }
                }
            }
        }

        /// <inheritdoc/>
        public int? GetMasteringSequence(int axisNumber)
        {
            // The $SEQ_CAL entries are put in ascending Column order, so each step's position
            // follows that order. OfType<int> silently drops any value that is not a boxed int.
            var masteringSequenyces = Module.DeclarationList.GetDeclarations<IKrlArrayInitialization>()
                .Where(x => string.Equals(x.ArrayName, "$SEQ_CAL", StringComparison.InvariantCultureIgnoreCase))
                .OrderBy(i => i.Column)
                .Select(x => x.Constant.GetValue())
                .OfType<int>()
                .ToList();

            // Axis n maps to bit n-1. For axis 3 the mask is 4, so a step value of 6 (binary 110)
            // covers axes 2 and 3.
            bool MaskAxis(int value, int axisId)
            {
                return (value & (uint) Math.Pow(2, axisId - 1)) > 0;
            }

            // This finds the first step whose bit mask includes the axis. For example, the steps
            // [1, 6, 8] queried for axis 3 give index 1, and the method returns step 2.
            var index = masteringSequenyces.FindIndex(e => MaskAxis(e, axisNumber));

            if (index >= 0)
            {
                return index + 1;
            }

            return null;
        }

        /// <inheritdoc/>
        public IEnumerable<AxisHomePosition> GetHomePositions(int axisNumber)
        {
            // The axis component name depends on the machine kind: robot axis 2 reads component
            // A2, and an external axis 2 reads E2.
            var axisName = isExternalMachine ? $"E{axisNumber}" : $"A{axisNumber}";

            // The result always holds six entries, unless an exception is thrown. The first comes
            // from $H_POS/$H_POS_TOL, and five follow from $AXIS_HOME/$H_AXIS_TOL.
            var positions = GetHomePositionsForAxis(axisName);
            foreach (var position in positions)
            {
                yield return position;
            }
        }
        
        /// <inheritdoc/>
        public double? GetMaximumJerk(int axisNumber, Func<double?> defaultValue)
        {
            // Axis numbers outside 1–12 are rejected before any lookup.
            if (axisNumber < 1 || axisNumber > 12)
            {
                throw new ArgumentOutOfRangeException(nameof(axisNumber));
            }

            // $JERK_MA must be an aggregate with an AX sub-aggregate. If it is not, the helper
            // falls back to the default. Here defaultValue is invoked without a null check, so
            // callers must supply one.
            if (Module != null && Module.DeclarationList.SymbolTable.TryGetDeclaration("$JERK_MA", out IVariableDeclaration declaration))
            {
                var aggregate = (declaration.Constant as ConstantAggregate)?.Value;
                return GetAxisSpecificValueFromJerkStruc(aggregate, axisNumber, defaultValue);
            }

            // When Module is null or $JERK_MA is undeclared, the delegate is called directly. A
            // null delegate therefore throws here.
            return defaultValue();
        }

        /// <inheritdoc/>
        public double? GetAccelerationCommand(int axisNumber, Func<double?> defaultValue)
        {
            if (axisNumber < 1 || axisNumber > 12)
            {
                throw new ArgumentOutOfRangeException(nameof(axisNumber));
            }

            if (Module != null && Module.DeclarationList.SymbolTable.TryGetDeclaration("$ACC_CMD", out IVariableDeclaration declaration))
            {
                var aggregate = (declaration.Constant as ConstantAggregate)?.Value;
                return GetAxisSpecificValueFromJerkStruc(aggregate, axisNumber, defaultValue);
            }

            // The null-conditional call only applies when $ACC_CMD is undeclared.
            // GetAxisSpecificValueFromJerkStruc still calls the delegate directly when the AX
            // entry is missing.
            return defaultValue?.Invoke();
        }

        /// <inheritdoc/>
        public double? GetVelocityCommand(int axisNumber, Func<double?> defaultValue)
        {
            if (axisNumber < 1 || axisNumber > 12)
            {
                throw new ArgumentOutOfRangeException(nameof(axisNumber));
            }

            if (Module != null && Module.DeclarationList.SymbolTable.TryGetDeclaration("$VEL_CMD", out IVariableDeclaration declaration))
            {
                var aggregate = (declaration.Constant as ConstantAggregate)?.Value;
                return GetAxisSpecificValueFromJerkStruc(aggregate, axisNumber, defaultValue);
            }

            // Same fallback rule as the acceleration command: this returns null only when both the
            // variable and the delegate are absent.
            return defaultValue?.Invoke();
        }

        /// <inheritdoc/>
        public double? GetMaximumJerkOrientationAcceleration(Func<double?> defaultValue)
        {
            // This reads the top-level ORI member of $JERK_MA rather than a per-axis value. The
            // same helper serves the CP and ORI getters for $JERK_MA, $VEL_CMD and $ACC_CMD.
            return GetJerkStrucValue("$JERK_MA", "ORI", defaultValue);
        }

        /// <inheritdoc/>
        public double? GetMaximumJerkPathAcceleration(Func<double?> defaultValue)
        {
            return GetJerkStrucValue("$JERK_MA", "CP", defaultValue);
        }

        /// <inheritdoc/>
        public double? GetVelocityCommandPathAcceleration(Func<double?> defaultValue)
        {
            return GetJerkStrucValue("$VEL_CMD", "CP", defaultValue);
        }

        /// <inheritdoc/>
        public double? GetVelocityCommandOrientationAcceleration(Func<double?> defaultValue)
        {
            return GetJerkStrucValue("$VEL_CMD", "ORI", defaultValue);
        }


        /// <inheritdoc/>
        public double? GetAccelerationCommandPathAcceleration(Func<double?> defaultValue)
        {
            return GetJerkStrucValue("$ACC_CMD", "CP", defaultValue);
        }

        /// <inheritdoc/>
        public double? GetAccelerationCommandOrientationAcceleration(Func<double?> defaultValue)
        {
            return GetJerkStrucValue("$ACC_CMD", "ORI", defaultValue);
        }

        /// <inheritdoc />
        public int[] GetAxisSequence()
        {
            // Each $AXIS_SEQ element is its own array initialization, and they are ordered by
            // Column. The result is an empty array when none exist. Convert.ChangeType throws if
            // an element is not convertible to int.
            var axisSequence = new List<int>();

            foreach (var axis in Module.DeclarationList.GetDeclarations<IKrlArrayInitialization>()
                .Where(x => string.Equals(x.ArrayName, "$AXIS_SEQ", StringComparison.InvariantCultureIgnoreCase))
                .OrderBy(i => i.Column))
            {
                var value = (int)Convert.ChangeType(axis.Constant.GetValue(), typeof(int));
                axisSequence.Add(value);
            }

            return axisSequence.ToArray();
        }

        /// <inheritdoc />
        public int[] GetSingulPos()
        {
            // This follows the same pattern as GetAxisSequence, but for $SINGUL_POS: the entries
            // in Column order are converted to int.
            var axisSequence = new List<int>();

            foreach (var axis in Module.DeclarationList.GetDeclarations<IKrlArrayInitialization>()
                .Where(x => string.Equals(x.ArrayName, "$SINGUL_POS", StringComparison.InvariantCultureIgnoreCase))
                .OrderBy(i => i.Column))
            {
                var value = (int)Convert.ChangeType(axis.Constant.GetValue(), typeof(int));
                axisSequence.Add(value);
            }

            return axisSequence.ToArray();
        }

        /// <inheritdoc/>
        public Fraction GetMotorAxisGearRatio(int axisNumber)
        {
            // Only the first $RAT_MOT_AX entry whose first index equals the axis is used, and any
            // later duplicates are ignored.
            var declaration =
                Module.DeclarationList.GetDeclarations<IKrlArrayInitialization>()
                    .Where(x => string.Equals(x.ArrayName, "$RAT_MOT_AX", StringComparison.InvariantCultureIgnoreCase))
                    .FirstOrDefault(x => x.IdentifierReference.GetIndex(0) == axisNumber);

            // The gear ratio is required, so a missing entry throws instead of defaulting.
            if (declaration == null)
            {
                throw new InvalidMachineConfigException(
                    $"The value for $RAT_MOT_AX[{axisNumber}] in '{Module.DatPath}' does not exist but is required.");
            }

            return ConvertToFraction(declaration.Constant, $"$RAT_MOT_AX[{axisNumber}]");
        }

        /// <inheritdoc/>
        public IEnumerable<Frame> GetTransformationFrames(int machineNumber)
        {
            // The number of frames follows the axis count from GetAxisIdentifiers, capped at
            // three. For example, machine 1 with two axes yields $ET1_TA1KR and then $ET1_TA2A1.
            var count = GetAxesCount(machineNumber);

            if (count >= 1)
            {
                yield return DatModel.GetValue<Frame>($"$ET{machineNumber}_TA1KR");
            }

            if (count >= 2)
            {
                yield return DatModel.GetValue<Frame>($"$ET{machineNumber}_TA2A1");
            }

            if (count >= 3)
            {
                yield return DatModel.GetValue<Frame>($"$ET{machineNumber}_TA3A2");
            }
        }

        /// <inheritdoc/>
        public IEnumerable<AxesWorkspace> GetAxesWorkspaces()
        {
            // Workspace slots 1 to 8 are checked. A slot is reported only if its aggregate exists
            // and ValueDefinedForAnyAxis finds a non-zero bound.
            var axisWorkspaceArrayInitializations = GetWorkspaceArrayInitializations();

            for (int workspaceNumber = 1; workspaceNumber <= 8; workspaceNumber++)
            {
                IKrlArrayInitialization arrayInitialization =
                    axisWorkspaceArrayInitializations.FirstOrDefault(x => x.IdentifierReference.GetIndex(0) == workspaceNumber);

                // The first initialization whose first index is the slot number wins. A missing
                // slot, or one that is not an aggregate, is skipped.
                if ((arrayInitialization?.Constant as ConstantAggregate)?.Value is Aggregate aggregate && ValueDefinedForAnyAxis(aggregate))
                {
                    var modeString = aggregate.GetComponent("MODE")?.Constant.GetValue().ToString();
                    var name = GetWorkspaceName(workspaceNumber);
                    // A missing or unrecognised MODE becomes BoxMode.Off rather than an error. The
                    // Name stays null when no $AXWORKSPACE_NAME{n} exists.
                    if (!TryParseBoxMode(modeString, out BoxMode mode)) mode = BoxMode.Off;
                    yield return new AxesWorkspace
                    {
                        Name = name,
                        WorkspaceNumber = workspaceNumber,
                        Mode = mode
                    };
                }
            }
        }

        /// <inheritdoc/>
        public IEnumerable<AxisWorkspaceRange> GetWorkspaceRanges(int axisNumber)
        {
            IKrlArrayInitialization[] axisWorkspaceInitializations = GetWorkspaceArrayInitializations();

            // These are the components for the negative and positive bounds. For robot axis 2 they
            // are A2_N and A2_P, and for an external axis they are E2_N and E2_P.
            string minIdentifier = isExternalMachine ? $"E{axisNumber}_N" : $"A{axisNumber}_N";
            string maxIdentifier = isExternalMachine ? $"E{axisNumber}_P" : $"A{axisNumber}_P";

            for (int workspaceNumber = 1; workspaceNumber <= 8; workspaceNumber++)
            {
                // A slot is yielded only when this axis's P or N bound is farther than 1e-8 from
                // zero. A missing component is read as "0.0". For example, A1_P 170 with no A1_N
                // gives Positive 170 and Negative 0.
                if ((axisWorkspaceInitializations.FirstOrDefault(z =>
                             z.IdentifierReference.GetIndex(0) == workspaceNumber)?.Constant is ConstantAggregate
                         workspaceConstant && workspaceConstant.Value is Aggregate aggregate
                         && (Math.Abs(Convert.ToDouble(aggregate.GetComponent(maxIdentifier)?.Constant.ToKrl() ?? "0.0", NumberFormatInfo.InvariantInfo)) > 0.00000001 
                             || Math.Abs(Convert.ToDouble(aggregate.GetComponent(minIdentifier)?.Constant.ToKrl() ?? "0.0", NumberFormatInfo.InvariantInfo)) > 0.00000001)))
                {
                    yield return new Model.AxisWorkspaceRange
                    {
                        WorkspaceNumber = workspaceNumber,
                        Positive = Convert.ToDouble(aggregate.GetComponent(maxIdentifier)?.Constant.ToKrl() ?? "0.0", NumberFormatInfo.InvariantInfo),
                        Negative = Convert.ToDouble(aggregate.GetComponent(minIdentifier)?.Constant.ToKrl() ?? "0.0", NumberFormatInfo.InvariantInfo)
                    };
                }
            }
        }

        /// <inheritdoc/>
        public bool? GetTransformationDisabled(int machineNumber)
        {
            // A null result means $EX_KIN is missing or is not an aggregate, so it is unknown
            // whether transformation is disabled. Only the type NONE (any case) counts as
            // disabled.
            var type = GetExternalMachineType(machineNumber);
            if (type == null)
            {
                return null;
            }

            return string.Equals(type, "NONE", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc/>
        public AxisRange GetSoftwareBounds(int axisNumber)
        {
            return new AxisRange()
            {
                Lower = GetValue<double>("$SOFTN_END", axisNumber),
                Upper = GetValue<double>("$SOFTP_END", axisNumber),
            };
        }

        /// <inheritdoc />
        public string GetExternalMachineType(int machineNumber)
        {
            // Without an $EX_KIN aggregate, the type is null.
            if (!Module.DeclarationList.SymbolTable.TryGetDeclaration("$EX_KIN", out IVariableDeclaration variable)) return null;
            if (variable.Constant is not ConstantAggregate constant) return null;
            // The ET{n} component is dereferenced without a null check, so it must exist once
            // $EX_KIN is an aggregate. The leading '#' of the enum literal is stripped.
            return constant.Value.GetComponent($"ET{machineNumber}").Constant.ToKrl().TrimStart('#');
        }

        /// <inheritdoc />
        public IEnumerable<string> GetAxisIdentifiers(int machineNumber)
        {
            // The robot (machine 0) has the axes A1 to A$NUM_AX. An external kinematic has the axes named in
            // $ET{n}_AX (TR_A1 to TR_A3, e.g. #E1) without the unused #NONE entries; none when $ET{n}_AX is missing.
            if (machineNumber == 0)
            {
                return Enumerable.Range(1, GetValue<int>("$NUM_AX")).Select(i => $"A{i}").ToList();
            }

            if (!Module.DeclarationList.SymbolTable.TryGetDeclaration($"$ET{machineNumber}_AX", out IVariableDeclaration variable)
                || variable.Constant is not ConstantAggregate constant)
            {
                return new List<string>(0);
            }

            // Components are read in TR_A1..TR_A3 order, and NONE or absent entries are skipped
            // rather than ending the list. For example, #E1, #NONE, #E3 gives E1 and E3.
            // GetExternalTransformationAxisSequence instead stops at the first NONE.
            return Enumerable.Range(1, 3)
                .Select(i => constant.Value.GetComponent($"TR_A{i}")?.Constant.ToKrl().TrimStart('#'))
                .Where(name => !string.IsNullOrEmpty(name) && !"NONE".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                .ToList();
        }

        /// <inheritdoc />
        public DeltaWorkspace GetDeltaWorkspace()
        {
            // Only parallel (delta) robots declare $DELTA_WORKSPACE; the others have none (null).
            if (!Module.DeclarationList.SymbolTable.TryGetDeclaration("$DELTA_WORKSPACE", out IVariableDeclaration variable)
                || variable.Constant is not ConstantAggregate constant)
            {
                return null;
            }

            // This converts a member's value to double with the invariant culture. An absent
            // member yields null instead of zero.
            double? Read(string member)
            {
                var value = constant.Value.GetComponent(member)?.Constant.GetValue();
                return value == null ? null : Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            // The MODE literal loses its '#' and is parsed case-insensitively. A missing or
            // unknown value becomes DeltaWorkspaceMode.Undefined.
            var modeText = constant.Value.GetComponent("MODE")?.Constant.ToKrl().TrimStart('#');
            return new DeltaWorkspace
            {
                Z1 = Read("Z1"),
                Z2 = Read("Z2"),
                Z3 = Read("Z3"),
                R1 = Read("R1"),
                R2 = Read("R2"),
                Mode = Enum.TryParse(modeText, true, out DeltaWorkspaceMode mode) ? mode : DeltaWorkspaceMode.Undefined
            };
        }

        /// <inheritdoc />
        public IEnumerable<int> GetExternalTransformationAxisSequence(int machineNumber)
        {
            // NONE maps to -1. Any other value has E/e stripped from both ends and is parsed, so
            // "E2" becomes 2. Other text makes int.Parse throw a FormatException.
            int ConvertToAxisIndex(string value)
            {
                if ("NONE".Equals(value, StringComparison.InvariantCultureIgnoreCase)) return -1;
                var machineAxisIndex = value.Trim('E', 'e');
                return int.Parse(machineAxisIndex);
            }

            if (!Module.DeclarationList.SymbolTable.TryGetDeclaration($"$ET{machineNumber}_AX", out IVariableDeclaration variable))
            {
                // Unlike GetAxisIdentifiers, a missing $ET{n}_AX is an error here, not an empty
                // result.
                throw new KeyNotFoundException($"$\"$ET{machineNumber}_AX\" not found in machine.dat.");
            }

            // The hard cast throws InvalidCastException if $ET{n}_AX is not an aggregate. The
            // TR_A1..TR_A3 components below are also dereferenced unchecked.
            Aggregate aggregate = ((ConstantAggregate)variable.Constant).Value;

            List<int> axisSequence = new (3);
            for (int i = 1; i <= 3; i++)
            {
                axisSequence.Add(ConvertToAxisIndex((string)Convert.ChangeType(aggregate.GetComponent($"TR_A{i}").Constant.GetValue(), typeof(string))));
            }

            List<int> resultAxisSequence = new();
            foreach (var axis in axisSequence)
            {
                // The sequence ends at the first NONE (-1) or zero entry, and later entries are
                // ignored. For example, E1, NONE, E3 yields only [1].
                if (axis <= 0) return resultAxisSequence;
                resultAxisSequence.Add(axis);
            }
            
            return resultAxisSequence;
        }

        /// <inheritdoc/>
        private protected double? GetAxisSpecificValueFromJerkStruc(Aggregate aggregate, int axisNumber, Func<double?> defaultValue)
        {
            // Robot axes use A{n} directly. External axes are numbered 7 to 12 and map to E1 to
            // E6, so axis 8 reads component E2.
            string ComputeMemberName()
            {
                if (!isExternalMachine)
                {
                    return $"A{axisNumber}";
                }

                return $"E{axisNumber - 6}";
            }

            // The per-axis values live in the AX sub-aggregate. A null aggregate, a missing AX, or
            // an AX that is not an aggregate all fall back to the delegate.
            var axValue = (aggregate?.GetComponent("AX")?.Constant as ConstantAggregate)
                ?.Value;
            if (axValue == null)
            {
                return defaultValue();
            }

            // A missing component for this axis also falls back to the delegate, which is invoked
            // without a null check.
            var value = axValue.GetComponent(ComputeMemberName())?.Constant.GetValue();
            if (value == null)
            {
                return defaultValue();
            }

            return (double) Convert.ChangeType(value, typeof(double));
        }

        /// <inheritdoc/>
        protected override IKrlModule LoadModule()
        {
            // The error strategy collects syntax errors during parsing instead of stopping. They
            // are checked only after Parse returns, and are all reported together in one
            // exception.
            DefaultErrorStrategy errorStrategy = new DefaultErrorStrategy();
            KrlModel krlModel = new KrlModel(errorStrategy, new DefaultSystemModulesProvider());

            IKrlModule module;
            // The external machine file is parsed from text wrapped by GetText. The robot file is
            // parsed straight from its stream.
            if (this.isExternalMachine)
            {
                module = krlModel.Parse(this.FileInfo.FullName, this.GetText());
            }
            else
            {
                module = krlModel.Parse(this.FileInfo.FullName, this.FileInfo.OpenRead());
            }

            if (errorStrategy.HasErrors)
            {
                throw new InvalidMachineConfigException("Syntax error in file " + this.FileInfo.FullName + "." + Environment.NewLine + GetErrors(errorStrategy));
            }

            return module;
        }

        private Fraction ConvertToFraction(IConstant constant, string variableName)
        {
            // Fractions must be written as aggregates with N and D components. Any other constant
            // is rejected with the variable name in the message.
            if (!(constant is ConstantAggregate constantAggregate))
            {
                throw new InvalidMachineConfigException(
                    "The value for " + variableName + "  in '" + Module.DatPath + "' must contain an aggregate.");
            }

            if (constantAggregate == null)
            {
                throw new ArgumentNullException(nameof(constant));
            }

            Aggregate aggregate = constantAggregate.Value;
            // N and D are both required and converted to int, so {N 1, D 2} yields 1/2. A D of
            // zero is passed through unchanged.
            AggregateComponent numeratorComponent = aggregate.GetComponent("N");
            
            if (numeratorComponent == null)
            {
                throw new InvalidMachineConfigException("The initialization of the variable " + variableName +
                    " is invalid. The aggregate must contain a value for the component N.");
            }

            AggregateComponent denominatorComponent = aggregate.GetComponent("D");

            if (denominatorComponent == null)
            {
                throw new InvalidMachineConfigException("The initialization of the variable " + variableName +
                    " is invalid. The aggregate must contain a value for the component D.");
            }

            var numerator = (int)Convert.ChangeType(numeratorComponent.Constant.GetValue(), typeof(int));
            var denominator = (int)Convert.ChangeType(denominatorComponent.Constant.GetValue(), typeof(int));

            return new Fraction { Numerator = numerator, Denominator = denominator };
        }

        /// <summary>
        /// Both the position and the tolerance are read from the component named after the axis,
        /// such as A1. A missing component or an unconvertible value is rethrown as
        /// InvalidMachineConfigException, with the original as the inner exception.
        /// </summary>
        private AxisHomePosition CreateAxisHomePosition(Aggregate position, Aggregate tollerance, string axisName)
        {
            try
            {
                return new AxisHomePosition()
                {
                    Position = (double)Convert.ChangeType(position.GetComponent(axisName).Constant.GetValue(), typeof(double)),
                    Tolerance = (double)Convert.ChangeType(tollerance.GetComponent(axisName).Constant.GetValue(), typeof(double))
                };
            }
            catch (Exception ex)
            {
                throw new InvalidMachineConfigException(
                        "The home positions for axis " + axisName + " must be specified correctly.", ex);
            }
        }

        /// <summary>
        /// For machine 0 this is $NUM_AX. For external machines it is the number of non-NONE TR_A
        /// entries in $ET{n}_AX.
        /// </summary>
        private int GetAxesCount(int machineNumber)
        {
            return GetAxisIdentifiers(machineNumber).Count();
        }

        /// <summary>
        /// Gets the default value for the specified variable name using the correct generic type.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="axisNumber">The axis number (index starting from 1).</param>
        /// <typeparam name="T">The expected data type.</typeparam>
        /// <returns>The default value for the generic type.</returns>
        private object GetDefaultValue<T>(string variableName, int axisNumber)
        {
            // Names match exactly and case-sensitively. The boxed types differ: $ST_TOL_VEL and
            // $COM_VAL_MI are doubles, while $TIME_POS and $VEL_CPT1_MA are ints, which matters
            // for the unboxing in GetValueOrDefault. Every other name defers to the base
            // implementation.
            switch (variableName)
            {
                case "$ST_TOL_VEL":
                    return 15d;
                case "$TIME_POS":
                    return 512;
                case "$VEL_CPT1_MA":
                    return 29;
                case "$COM_VAL_MI":
                    return 150d;
                default:
                    return base.GetValueOrDefault<T>(variableName, axisNumber);
            }
        }
        
        private IEnumerable<AxisHomePosition> GetHomePositionsForAxis(string axisName)
        {
            // Home position and tolling can either be defined as $H_POS and $H_POS_TOL for 
            // all axes or containing values for each axis in $AXIS_HOME and $H_AXIS_TOL
            var staticHomePosition = Module.DeclarationList.GetDeclaration<VariableDeclaration>("$H_POS");
            var staticHomeTollerance = Module.DeclarationList.GetDeclaration<VariableDeclaration>("$H_POS_TOL");
            if (staticHomePosition != null && staticHomeTollerance != null)
            {

                // Both constants are cast to ConstantAggregate outside CreateAxisHomePosition's
                // try block. A non-aggregate value therefore surfaces as InvalidCastException, not
                // InvalidMachineConfigException.
                yield return CreateAxisHomePosition(((ConstantAggregate)staticHomePosition.Constant).Value, ((ConstantAggregate) staticHomeTollerance.Constant).Value, axisName);
            }
            else
            {
                // If either the static position or its tolerance is absent, the first entry
                // becomes position 0 with tolerance 2.
                yield return new AxisHomePosition() { Position = 0, Tolerance = 2 };
            }

            // $AXIS_HOME and $H_AXIS_TOL entries are paired by their order in the declaration
            // list, not by their array index. For example, three homes and two tolerances give two
            // read entries and three defaults.
            IKrlArrayInitialization[] axisHomes = Module.DeclarationList.GetDeclarations<IKrlArrayInitialization>().Where(x => string.Equals(x.ArrayName, "$AXIS_HOME", StringComparison.InvariantCultureIgnoreCase)).ToArray();
            IKrlArrayInitialization[] axisHomeTollerances = Module.DeclarationList.GetDeclarations<IKrlArrayInitialization>().Where(x => string.Equals(x.ArrayName, "$H_AXIS_TOL", StringComparison.InvariantCultureIgnoreCase)).ToArray();

            // The loop always runs five times, no matter how many entries the file declares. Any
            // beyond the fifth are ignored.
            for (int i = 0; i < 5; i++)
            {
                if (axisHomes.Length > i && axisHomeTollerances.Length > i)
                {
                    var home = ((ConstantAggregate)axisHomes[i].Constant).Value;
                    var tollerance = ((ConstantAggregate)axisHomeTollerances[i].Constant).Value;
                    yield return CreateAxisHomePosition(home, tollerance, axisName);
                }
                else
                {
                    // If there are less home and toll values in the file then there are axes, return the default position and tollerance for the missing index
                    yield return new AxisHomePosition() { Position = 0, Tolerance = 2 };
                }
            }
        }

        private double? GetJerkStrucValue(string identifierName, string component, Func<double?> defaultValue)
        {
            //            DECL NUM_DBL $JERK_MA = { CP #NUM_DBL(0.0), ORI #NUM_DBL(0.0), AX {* #NUM_DBL(0.0)} }

            if (this.Module.DeclarationList.SymbolTable.TryGetDeclaration(identifierName, out IVariableDeclaration declaration))
            {
                if (declaration.Constant is ConstantAggregate constantAggregate)
                {
                    var aggregate = constantAggregate.Value;
                    var member = aggregate?.GetComponent(component);
                    string number = member?.Constant.ToKrl();
                    if (number != null)
                    {
                        return Convert.ToDouble(number, NumberFormatInfo.InvariantInfo);
                    }
                }
            }

            return defaultValue?.Invoke();
        }

        /// <summary>
        /// The file content is wrapped in a DEFDAT $MACHINE PUBLIC … ENDDAT frame so the parser
        /// receives a complete data module. The AppendLine after the content keeps ENDDAT on its
        /// own line even when the file has no trailing newline.
        /// </summary>
        private string GetText()
        {
            var builder = new StringBuilder();
            builder.AppendLine("DEFDAT $MACHINE PUBLIC");

            using (var reader = new StreamReader(this.FileInfo.OpenRead()))
            {
                builder.Append(reader.ReadToEnd());
                builder.AppendLine();
            }

            builder.AppendLine("ENDDAT");
            return builder.ToString();
        }

        /// <summary>
        /// Each reference to the $AXWORKSPACE symbol is mapped to the array initialization that
        /// encloses it. When the symbol is absent, the result is an empty array rather than null.
        /// </summary>
        private IKrlArrayInitialization[] GetWorkspaceArrayInitializations()
        {
            IKrlArrayInitialization[] declarations = new IKrlArrayInitialization[0];

            if (Module.DeclarationList.SymbolTable.TryGetSymbol("$AXWORKSPACE", out ISymbolTableEntry ent))
            {
                declarations = ent.References.Select(x=>x.GetParentNode<IKrlArrayInitialization>()).ToArray();
            }

            return declarations;
        }

        /// <summary>
        /// The name comes from a separate symbol per slot, such as $AXWORKSPACE_NAME3, using the
        /// first reference's initialization. The result is null when the symbol is absent or its
        /// value is not a string, and surrounding whitespace is trimmed.
        /// </summary>
        private string GetWorkspaceName(int workspaceNumber)
        {
            if (Module.DeclarationList.SymbolTable.TryGetSymbol($"$AXWORKSPACE_NAME{workspaceNumber}", out ISymbolTableEntry ent))
            {
                var item = ent.References.Select(x=>x.GetParentNode<IKrlArrayInitialization>()).FirstOrDefault();
                return (item?.Constant?.GetValue() as string)?.Trim();
            }

            return null;
        }

        /// <summary>
        /// This matches nine mode names case-insensitively through ToUpper. Null and any unknown
        /// name yield Off and false, so callers can tell an explicit OFF from a fallback.
        /// </summary>
        private bool TryParseBoxMode(string boxMode, out BoxMode mode)
        {
            if (boxMode == null)
            {
                mode = BoxMode.Off;
                return false;
            }
            switch (boxMode.ToUpper())
            {
                case "OFF":
                    mode = BoxMode.Off;
                    return true;
                case "INSIDE":
                    mode = BoxMode.Inside;
                    return true;
                case "OUTSIDE":
                    mode = BoxMode.Outside;
                    return true;
                case "INSIDE_STOP":
                    mode = BoxMode.InsideWithStop;
                    return true;
                case "OUTSIDE_STOP":
                    mode = BoxMode.OutsideWithStop;
                    return true;
                case "TCP_INSIDE":
                    mode = BoxMode.TcpInside;
                    return true;
                case "TCP_OUTSIDE":
                    mode = BoxMode.TcpOutside;
                    return true;
                case "TCP_INSIDE_STOP":
                    mode = BoxMode.TcpInsideWithStop;
                    return true;
                case "TCP_OUTSIDE_STOP":
                    mode = BoxMode.TcpOutsideWithStop;
                    return true;
                default:
                    mode = BoxMode.Off;
                    return false;
            }
        }

        /// <summary>
        /// Only axes 1 to 6 are checked, under both A and E naming. It returns true on the first
        /// bound farther than 1e-8 from zero, so a box that is all zeros counts as undefined.
        /// </summary>
        private bool ValueDefinedForAnyAxis(Aggregate aggregate)
        {
            for (int axisNumber = 1; axisNumber <= 6; axisNumber++)
            {
                foreach(string component in GetKeysForBox(axisNumber))
                {
                    var declaration = aggregate.GetComponent(component);
                    if (declaration != null && Math.Abs(Convert.ToDouble(declaration.Constant.ToKrl(),
                            NumberFormatInfo.InvariantInfo)) > 0.00000001) 
                        return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Each axis yields four candidate keys: for axis 2 these are A2_P, A2_N, E2_P and E2_N.
        /// Both prefixes are covered because the same check serves robot and external files.
        /// </summary>
        private static IEnumerable<string> GetKeysForBox(int axisNumber)
        {
            yield return $"A{axisNumber}_P";
            yield return $"A{axisNumber}_N";
            yield return $"E{axisNumber}_P";
            yield return $"E{axisNumber}_N";
        }

        private static double GetValueFromComponent(AggregateComponent component, double defaultValue)
        {
            string declaration = ((IKrlNode)component)?.ToKrl();
            return declaration is null ? defaultValue : Convert.ToDouble(declaration, NumberFormatInfo.InvariantInfo);
        }
    }
}
