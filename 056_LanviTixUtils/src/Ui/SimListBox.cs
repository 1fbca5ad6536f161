/*
 * ListBox whose only change is that its default style is looked up under the SimListBox type key.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.Ui
{
    public class SimListBox : ListBox
    {
        static SimListBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SimListBox), new FrameworkPropertyMetadata(typeof(SimListBox)));
        }
    }
}
