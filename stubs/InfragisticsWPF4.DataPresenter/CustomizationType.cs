// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>Which user customizations of the grid to reset.</summary>
    public enum CustomizationType
    {
        None = 0,
        FieldPosition = 1,
        FieldExtent = 2,
        RecordFilters = 4,
        FieldSorting = 8,
        All = FieldPosition | FieldExtent | RecordFilters | FieldSorting
    }
}
