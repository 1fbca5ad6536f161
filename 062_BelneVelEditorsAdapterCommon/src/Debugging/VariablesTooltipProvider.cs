/*
 * Tooltip provider that never offers a tooltip: HasToolTip returns false, GetToolTip returns null,
 * and ToolTipClosed does nothing.
 */
namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using Editors.Common;
    using Editors.Common.Contracts;

    public class VariablesTooltipProvider: IToolTipProvider
    {
        public bool HasToolTip(ToolTipInfo info)
        {
            return false;
        }

        public ToolTipData GetToolTip(ToolTipInfo info)
        {
            return null;
        }

        public void ToolTipClosed(ToolTipData data)
        {
        }
    }
}
