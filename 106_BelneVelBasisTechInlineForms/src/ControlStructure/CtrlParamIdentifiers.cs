/*
 * Holds the string keys that name the parameters and fields of the control-structure inline forms.
 * The same key identifies a field in the form generator and a value in the form parameters. The
 * op-group and index-name keys also serve as prefixes: CtrlStructBase appends an op key to them to
 * find the group for one operand and the name field inside that group.
 */
namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    public static class CtrlParamIdentifiers
    {
        public static readonly string CtrlStructConditionParamIdentifier = "Landalia.CtrlStructCondition";
        public static readonly string CtrlStructContParamIdentifier = "Landalia.CtrlStructCont";
        public static readonly string CtrlStructElseParamIdentifier = "Landalia.CtrlStructElse";

        /// <summary>
        /// Used as a prefix; OnAccessRightsChanged appends each op key to find the name field
        /// inside the matching op group.
        /// </summary>
        public static readonly string CtrlStructIndexNameParamIdentifier = "Landalia.CtrlStructIndexName";
        public static readonly string CtrlStructIndexParamIdentifier = "Landalia.CtrlStructIndex";
        public static readonly string CtrlStructLeftRoundBracketParamIdentifier = "Landalia.LeftBracket";

        public static readonly string CtrlStructNotParamIdentifier = "Landalia.CtrlStructNot";
        /// <summary>
        /// Used as a prefix; an op key is appended to build the name of one operand group in the
        /// form.
        /// </summary>
        public static readonly string CtrlStructOpGroupParamIdentifier = "Landalia.CtrlStructOpGroup";
        public static readonly string CtrlStructOpNumbersParamIdentifier = "Landalia.CtrlStructOpNumbers";
        public static readonly string CtrlStructParametersIdentifier = "Landalia.CtrlStructParams";
        public static readonly string CtrlStructRightRoundBracketParamIdentifier = "Landalia.RightBracket";
        public static readonly string CtrlStructSysVarParamIdentifier = "Landalia.CtrlStructSysVar";
        public static readonly string CtrlStructTermNumbersParamIdentifier = "Landalia.CtrlStructTermNumbers";

        public static readonly string CtrlStructOpParamIdentifier = "Landalia.CtrlStructLogicOp";
        public static readonly string CtrlStructLogicTermParamIdentifier = "Landalia.CtrlStructLogicTerm";
        public static readonly string CtrlStructNotTermParamIdentifier = "Landalia.CtrlStruct.Term.Not";

        /// <summary>
        /// Unlike most keys here, this one and the two bracket keys do not share the CtrlStruct
        /// name prefix, so they cannot be matched by that prefix.
        /// </summary>
        public static readonly string CtrlStructAbordConditionParamIdentifier = "Landalia.CtrlStructAbordCondition";
    }
}
