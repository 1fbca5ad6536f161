using System.Windows.Controls;
using BelneVel.Controls.ComboBox;

namespace BelneVel.Controls.Filter
{
    /// <summary>
    /// The filter bar above a controller list: its search box.
    /// </summary>
    public class ControllerFilterBar : ContentControl
    {
        public ControllerFilterBar()
        {
            this.SearchComboBox = new SearchComboBox();
            this.Content = this.SearchComboBox;
        }

        /// <summary>Gets the search box of the bar.</summary>
        public SearchComboBox SearchComboBox { get; }
    }
}
