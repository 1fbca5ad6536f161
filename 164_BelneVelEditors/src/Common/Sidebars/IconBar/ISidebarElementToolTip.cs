/*
 * Lets a sidebar element provide its own tool tip content.
 */
namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public interface ISidebarElementToolTip
    {
        object GetToolTip();
    }
}
