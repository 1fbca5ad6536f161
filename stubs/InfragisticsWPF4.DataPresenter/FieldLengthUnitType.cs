// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The unit of a field width.</summary>
    public enum FieldLengthUnitType
    {
        Auto,
        Pixel,
        Star
    }
}
