// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows.Controls;

namespace Northwoods.GoXam
{
    /// <summary>The panel of a diagram that holds its parts.</summary>
    public class DiagramPanel : Panel
    {
    }
}
