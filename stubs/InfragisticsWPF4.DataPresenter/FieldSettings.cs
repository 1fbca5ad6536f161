// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>Defaults for all fields of a grid.</summary>
    public class FieldSettings
    {
        public bool? AllowRecordFiltering { get; set; }
    }
}
