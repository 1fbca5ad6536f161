/*
 * Handler signature for file name changes, taking a sender and WPF TextChangedEventArgs.
 */
using System.Windows.Controls;

namespace BelneVel.Controls.FilePicker
{
    public delegate void OnFileNameChangedDelegate(object sender, TextChangedEventArgs args);
}
