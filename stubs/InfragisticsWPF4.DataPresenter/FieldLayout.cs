// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The fields (columns) of one kind of record.</summary>
    public class FieldLayout : DependencyObject
    {
        public FieldCollection Fields { get; } = new FieldCollection();
    }
}
