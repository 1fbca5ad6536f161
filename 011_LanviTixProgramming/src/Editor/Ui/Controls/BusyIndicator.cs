/*
 * Lookless control whose static constructor points WPF at a default style keyed by this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public class BusyIndicator : Control
    {
        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }
    }
}
