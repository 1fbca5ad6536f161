using System.Windows.Controls;

namespace BelneVel.RuntimeTools.SafetyParameterViewer
{
    /// <summary>
    /// Base of the safety parameter file views (one per file kind); the viewer shows a view with its
    /// file's view model as data context.
    /// </summary>
    public class SafetyParameterViewBase : UserControl
    {
    }
}
