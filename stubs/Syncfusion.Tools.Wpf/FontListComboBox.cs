// Stand-in for the commercial Syncfusion WPF tools (not served): only the members this code calls.
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Tools.Controls
{
    /// <summary>
    /// A combo box listing the installed font families by name; its text is the chosen family.
    /// </summary>
    public class FontListComboBox : ComboBox
    {
        public FontListComboBox()
        {
            this.IsEditable = true;
            this.ItemsSource = Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(n => n).ToList();
        }
    }
}
