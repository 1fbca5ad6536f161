/*
 * Holds the read-only string keys for the icons of program variables. There is one key per
 * variable kind, plus keys for an error entry and an expression entry.
 */
namespace LanviTix.Programming.Debugging
{
    /// <summary>
    /// Provides names for icons
    /// </summary>
    public static class DebuggingIconNames
    {
        /// <summary>
        /// This is the general variable key. Every other key in this class starts with the same
        /// "Program/Variable" text and adds the kind after it, so a new kind should follow that
        /// pattern.
        /// </summary>
        public static readonly string ProgramVariableIcon = "Program/Variable";

        public static readonly string ProgramVariableArrayIcon = "Program/VariableArray";

        public static readonly string ProgramVariableBoolIcon = "Program/VariableBool";

        public static readonly string ProgramVariableSignalIcon = "Program/VariableSignal";

        public static readonly string ProgramVariableNumberIcon = "Program/VariableNumber";

        public static readonly string ProgramVariableStructIcon = "Program/VariableStruct";

        public static readonly string ProgramVariableTextIcon = "Program/VariableText";

        public static readonly string ProgramVariableEnumIcon = "Program/VariableEnum";

        public static readonly string ProgramVariableCharIcon = "Program/VariableChar";

        public static readonly string ProgramVariableErrorIcon = "Program/VariableError";

        public static readonly string ProgramVariableExpressionIcon = "Program/VariableExpression";
    }
}
