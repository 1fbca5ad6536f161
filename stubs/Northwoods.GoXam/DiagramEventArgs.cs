// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>Data of a diagram event.</summary>
    public class DiagramEventArgs : RoutedEventArgs
    {
    }
}
