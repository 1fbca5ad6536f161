// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>How a field gets its cell values.</summary>
    public enum BindingType
    {
        Default,
        UseAlternateBinding,
        Unbound
    }
}
