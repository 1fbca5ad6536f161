/*
 * Completion entry for a variable declaration, named by its identifier and given an icon chosen
 * from the declared type. The name gets an empty [] only for a char-typed declaration accessed
 * through exactly one index.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace LanviTix.Programming.Debugging.VariableCompletion.Items
{
    internal class VariableCompletionItem : CompletionItemBase
    {
        public VariableCompletionItem(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, bool isSourceFileVariable, int priority)
            : base(variableDeclaration.Module, isSourceFileVariable, GetIconFromType(variableDeclaration.Type), priority)
        {
            VariableDeclaration = variableDeclaration;
            Identifier = identifier;

            // If the variable is an array that only consists of distinct char elements e.g. $CHAR[]
            Name = BaseDataType.Char.Equals(VariableDeclaration.Type) && Identifier.HasIndexer() && Identifier.Indices.Count == 1
                ? Identifier.Name + "[]"
                : Identifier.Name;
        }

        public IVariableDeclaration VariableDeclaration { get; }

        public IKrlIdentifier Identifier { get; }

        private static string GetIconFromType(IKrlDataType variableDeclarationType)
        {
            // Checks run in order and the first match wins, so a rank-1 char array gets the text
            // icon and other arrays get the array icon. This chain matches the one in
            // ArrayVariableCompletionItem, and both need the same edits.
            if (variableDeclarationType.IsCharArray() && variableDeclarationType is ArrayOf { Rank: 1 })
            {
                return DebuggingIconNames.ProgramVariableTextIcon;
            }

            if (variableDeclarationType.IsArray())
            {
                return DebuggingIconNames.ProgramVariableArrayIcon;
            }

            if (variableDeclarationType.IsEnum())
            {
                return DebuggingIconNames.ProgramVariableEnumIcon;
            }

            if (variableDeclarationType.IsStruc())
            {
                return DebuggingIconNames.ProgramVariableStructIcon;
            }

            if (variableDeclarationType.IsBool())
            {
                return DebuggingIconNames.ProgramVariableBoolIcon;
            }

            if (variableDeclarationType.IsNumeric())
            {
                return DebuggingIconNames.ProgramVariableNumberIcon;
            }

            if (variableDeclarationType.IsChar())
            {
                return DebuggingIconNames.ProgramVariableCharIcon;
            }

            return DebuggingIconNames.ProgramVariableIcon;
        }
    }
}
