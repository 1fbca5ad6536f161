// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows.Controls;

namespace Northwoods.GoXam
{
    /// <summary>The panel inside a link that holds its shapes.</summary>
    public class LinkPanel : Panel
    {
    }
}
