// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>Base of the grid's fields; the application can tag each one.</summary>
    public class FieldItem : DependencyObject
    {
        public object Tag { get; set; }
    }
}
