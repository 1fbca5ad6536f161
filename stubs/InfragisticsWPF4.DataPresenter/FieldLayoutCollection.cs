// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Collections.ObjectModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The field layouts of a grid.</summary>
    public class FieldLayoutCollection : ObservableCollection<FieldLayout>
    {
    }
}
