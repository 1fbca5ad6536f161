using System.Windows.Controls;
using Syncfusion.Windows.Shared;

namespace BelneVel.KrcOnline.CellDefinitionEditor.View
{
    /// <summary>
	/// Interaction logic for InputDialog.xaml
	/// </summary>
    public partial class InputDialog : ChromelessWindow
    {
    }
}
