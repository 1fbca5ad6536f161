/*
 * Configures a merge-tool quick command as a compare operation: it passes "SynchronizeDialog" to
 * the base constructor and sets ToolType to Compare.
 */
using JetBrains.Annotations;
using BelneVel.Diff.MergeTools.DataContracts.Enums;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    public class CompareQuickCommandDialog : MergeToolQuickCommand
    {
        public CompareQuickCommandDialog([NotNull] WorkOnlineWorkVisualComponent component, [NotNull] string commandName)
            : base(component, commandName, "SynchronizeDialog")
        {
            ToolType = ExternalToolType.Compare;
        }
    }
}
