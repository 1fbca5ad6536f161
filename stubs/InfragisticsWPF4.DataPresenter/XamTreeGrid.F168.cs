// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    public partial class XamTreeGrid
    {
        /// <summary>The row that has the focus.</summary>
        public Record ActiveRecord { get; set; }

        /// <summary>Customizations of the given kinds made by the user so far.</summary>
        public CustomizationType Customizations { get; private set; }

        /// <summary>Resets the user customizations of the given kinds.</summary>
        public void ClearCustomizations(CustomizationType customizations)
        {
            Customizations &= ~customizations;
        }
    }
}
