// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The value of one field in one record.</summary>
    public class Cell
    {
        public Field Field { get; set; }

        public object Value { get; set; }
    }
}
