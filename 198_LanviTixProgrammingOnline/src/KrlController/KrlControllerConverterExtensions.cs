namespace LanviTix.Programming.Online.KrlController
{
    using System;
    using System.Linq;

    using BelneVel.Contracts.RuntimeManager;
    using BelneVel.Krl2.Io;
    using BelneVel.KrlController.Core;
    using BelneVel.KrlController.Core.Memory;
    using BelneVel.KrcOnline.SystemInfo.ViewModel;
    using BelneVel.KrlController;

    using LanviTix.ProgrammingCore.Online;

    using BelneVel.OnlineServicesFacade;

    using Contracts = BelneVel.Contracts;
    using InterpreterType = BelneVel.KrlController.Core.InterpreterType;
    using OperationMode = BelneVel.KrcOnline.SystemInfo.ViewModel.KrcEnumTypes.OperationMode;

    /// <summary>
    /// Provides helper methods to convert runtime manager classes to and from
    /// classes of the <see cref="BelneVel.KrlController.Core"/> namespace.
    /// </summary>
    public static class KrlControllerConverterExtensions
    {
        /// <summary>
        /// Tolerance used to comparing zero and non zero values.
        /// </summary>
        private const double Tolerance = 1.0E-011;

        #region Converters

        /// <summary>
        /// Determines whether values are <see langword="null"/> or unset.
        /// </summary>
        /// <param name="values">The joint values.</param>
        /// <returns><see langword="true"/> if the specified values are unset or null; otherwise <see langword="false"/>.</returns>
        internal static bool IsNullOrZero(this JointValues values)
        {
            // A null instance counts as unset and falls straight through to return true. Each of
            // the twelve axes is tested with IsNotZero, so a null axis and one whose magnitude is
            // below the tolerance both count as zero; for example A1 = 5e-12 with all others null
            // returns true, while A3 = -0.001 returns false at the third check.
            if (values != null)
            {
                if (values.A1.IsNotZero())
                {
                    return false;
                }

                if (values.A2.IsNotZero())
                {
                    return false;
                }

                if (values.A3.IsNotZero())
                {
                    return false;
                }

                if (values.A4.IsNotZero())
                {
                    return false;
                }

                if (values.A5.IsNotZero())
                {
                    return false;
                }

                if (values.A6.IsNotZero())
                {
                    return false;
                }

                if (values.E1.IsNotZero())
                {
                    return false;
                }

                if (values.E2.IsNotZero())
                {
                    return false;
                }

                if (values.E3.IsNotZero())
                {
                    return false;
                }

                if (values.E4.IsNotZero())
                {
                    return false;
                }

                if (values.E5.IsNotZero())
                {
                    return false;
                }

                if (values.E6.IsNotZero())
                {
                    return false;
                }
            }

            // Reached only when values is null or every axis A1–A6 and E1–E6 is null or within
            // tolerance of zero.
            return true;
        }

        /// <summary>
        /// Waiting, Stopped and any unlisted state all become Idle rather than throwing, so this
        /// map cannot be reversed uniquely.
        /// </summary>
        internal static InterpreterState ToInterpreterState(this ProStates state)
        {
            switch (state)
            {
                case ProStates.Waiting:
                    return InterpreterState.Idle;

                case ProStates.Running:
                    return InterpreterState.Busy;

                case ProStates.Stopping:
                    return InterpreterState.Break;

                case ProStates.Halting:
                    return InterpreterState.Halt;

                case ProStates.Stopped:
                    return InterpreterState.Idle;

                default:
                    return InterpreterState.Idle;
            }
        }

        /// <summary>
        /// Both Continuous and Next become Continuously, so a round trip through ToProModes turns
        /// Next into Continuous; any other mode throws.
        /// </summary>
        internal static StepMode ToStepMode(this ProModes mode)
        {
            switch (mode)
            {
                case ProModes.Continuous:
                    return StepMode.Continuously;

                case ProModes.Step:
                    return StepMode.Over;

                case ProModes.Advance:
                    return StepMode.Into;

                case ProModes.Backward:
                    return StepMode.Out;

                case ProModes.Next:
                    return StepMode.Continuously;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        /// <summary>
        /// Inverse of ToStepMode for the four step modes; ProModes.Next is never produced here.
        /// </summary>
        internal static ProModes ToProModes(this StepMode mode)
        {
            switch (mode)
            {
                case StepMode.Continuously:
                    return ProModes.Continuous;

                case StepMode.Out:
                    return ProModes.Backward;

                case StepMode.Over:
                    return ProModes.Step;

                case StepMode.Into:
                    return ProModes.Advance;

                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        /// <summary>
        /// A null item yields InterpreterStep.None; otherwise the step carries the item's line
        /// number and interrupt flag, and its path is resolved through GetFilePath.
        /// </summary>
        internal static InterpreterStep ToInterpreterStep(this CallStackItem item, IOnlineKrlFileSystem fileSystem)
        {
            if (item == null)
            {
                return InterpreterStep.None;
            }

            return new InterpreterStep(
                GetFilePath(item.Line.File, fileSystem),
                item.Line.Line,
                true,
                item.Interrupt);
        }


        /// <summary>
        /// Searches the whole file system for a file with the same name as <paramref name="path"/>
        /// (ignoring case) and returns the full path of the first match.
        /// If no file is found, <paramref name="path"/> itself is returned.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <param name="fileSystem">File system to search for files.</param>
        /// <returns>Platform specific  full path.</returns>
        private static string GetFilePath(string path, IOnlineKrlFileSystem fileSystem)
        {
            // Only the file-name part is compared, so the directory in path plays no part; the
            // first file with that name anywhere under the root wins, e.g. a path ending in
            // "Foo.SRC" matches a listed "foo.src" in any folder.
            var name = System.IO.Path.GetFileName(path);

            var file = fileSystem.Root
                .GetAllFiles()
                .FirstOrDefault(f => f.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

            // With no match, the input path is returned unchanged, so callers always receive a
            // path.
            if (file == null)
            {
                return path;
            }

            return file.FullPath;
        }

        internal static InterpreterStep ToInterpreterStep(this LinePragma line, IOnlineKrlFileSystem fileSystem)
        {
            if (line == null)
            {
                return InterpreterStep.None;
            }

            return new InterpreterStep(GetFilePath(line.File, fileSystem), line.Line, true, false);
        }

        /// <summary>
        /// Robot becomes Application, Submit becomes Sps and the Tcp left/right-handed kinds become
        /// the Tool ones; the remaining kinds keep their names.
        /// </summary>
        internal static InterpreterType ToInterpreterType(this Contracts.RuntimeManager.InterpreterType type)
        {
            switch (type)
            {
                case Contracts.RuntimeManager.InterpreterType.Robot:
                    return InterpreterType.Application;

                case Contracts.RuntimeManager.InterpreterType.Submit:
                    return InterpreterType.Sps;

                case Contracts.RuntimeManager.InterpreterType.KrlMacroInterpreter:
                    return InterpreterType.KrlMacroInterpreter;

                case Contracts.RuntimeManager.InterpreterType.TcpLeftHanded:
                    return InterpreterType.ToolLeftHanded;

                case Contracts.RuntimeManager.InterpreterType.TcpRightHanded:
                    return InterpreterType.ToolRightHanded;

                case Contracts.RuntimeManager.InterpreterType.BaseLeftHanded:
                    return InterpreterType.BaseLeftHanded;

                case Contracts.RuntimeManager.InterpreterType.BaseRightHanded:
                    return InterpreterType.BaseRightHanded;

                case Contracts.RuntimeManager.InterpreterType.MasterInterpreter:
                    return InterpreterType.MasterInterpreter;
#pragma warning disable 0618
                // Warning 0618 is switched off around this case because TestInterpreter is marked
                // obsolete in the contracts enum.
                case Contracts.RuntimeManager.InterpreterType.TestInterpreter:
                    return InterpreterType.TestInterpreter;
#pragma warning restore 0618
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Reverse of the map above; for each listed kind a round trip through both methods returns
        /// the starting value.
        /// </summary>
        internal static Contracts.RuntimeManager.InterpreterType ToInterpreterType(this InterpreterType type)
        {
            switch (type)
            {
                case InterpreterType.Application:
                    return Contracts.RuntimeManager.InterpreterType.Robot;

                case InterpreterType.Sps:
                    return Contracts.RuntimeManager.InterpreterType.Submit;

                case InterpreterType.KrlMacroInterpreter:
                    return Contracts.RuntimeManager.InterpreterType.KrlMacroInterpreter;

                case InterpreterType.ToolLeftHanded:
                    return Contracts.RuntimeManager.InterpreterType.TcpLeftHanded;

                case InterpreterType.ToolRightHanded:
                    return Contracts.RuntimeManager.InterpreterType.TcpRightHanded;

                case InterpreterType.BaseLeftHanded:
                    return Contracts.RuntimeManager.InterpreterType.BaseLeftHanded;

                case InterpreterType.BaseRightHanded:
                    return Contracts.RuntimeManager.InterpreterType.BaseRightHanded;

                case InterpreterType.MasterInterpreter:
                    return Contracts.RuntimeManager.InterpreterType.MasterInterpreter;

                case InterpreterType.TestInterpreter:
                    return Contracts.RuntimeManager.InterpreterType.TestInterpreter;

                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Gets the value from the specified <see cref="IVariable"/>.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="variable">The <see cref="IVariable"/>.</param>
        /// <returns>The value from the specified <see cref="IVariable"/> cast to <typeparamref name="T"/>.</returns>
        public static T GetValue<T>(this IVariable variable)
        {
            // Only the variable is checked; the cast below throws when Value cannot be converted
            // to T, and a null Value with a value-type T also fails.
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            return (T)variable.Value;
        }

        /// <summary>
        /// Gets the value of a variable if present and defined.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="variables">Collection of variables.</param>
        /// <param name="variableIdentifier">Identifier of the desired variable.</param>
        /// <returns>Value as the requested type or the default value of the the requested type if the requested variable was
        /// not present or not defined.</returns>
        public static T GetVariableValue<T>(this IVariables variables, VariableIdentifier variableIdentifier)
        {
            var variable = variables.GetVariable(variableIdentifier);
            // A variable that is missing or in any state other than Defined yields default(T), so
            // callers cannot tell it apart from a stored default such as 0 or null.
            if (variable != null && variable.State == VariableState.Defined)
            {
                return (T)variable.Value;
            }

            return default(T);
        }

        /// <summary>
        /// Null is treated as 0; the check is inclusive, so exactly 1e-11 counts as non-zero and
        /// 9e-12 counts as zero.
        /// </summary>
        private static bool IsNotZero(this double? value)
        {
            return Math.Abs(value ?? 0) >= Tolerance;
        }

        /// <summary>
        /// AUT and EX allow only Write; every other mode grants Memory, Execute, Write and
        /// UpdatePosition.
        /// </summary>
        internal static ControllerCapability ToControllerCapability(this OperationMode operationMode)
        {
            if (operationMode == OperationMode.AUT || operationMode == OperationMode.EX)
            {
                return ControllerCapability.Write;
            }

            return ControllerCapability.Memory | ControllerCapability.Execute | ControllerCapability.Write | ControllerCapability.UpdatePosition;
        }

        #endregion Converters
    }
}
