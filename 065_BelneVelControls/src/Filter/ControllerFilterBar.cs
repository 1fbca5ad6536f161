using System.Windows.Controls;

namespace BelneVel.Controls.Filter
{
    /// <summary>
    /// Bar above a controller list holding its filter controls; its look comes from the default style for its type.
    /// </summary>
    public class ControllerFilterBar : Control
    {
    }
}
