using System.Windows.Controls;

namespace BelneVel.BrisaLio.OptionPackages.Views
{
    /// <summary>Plain list of the installer's entries, shown in the multi-file installer dialog.</summary>
    public class SimpleListBox : ListBox
    {
    }
}
