// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Collections.ObjectModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The fields of a layout.</summary>
    public class FieldCollection : ObservableCollection<Field>
    {
    }
}
