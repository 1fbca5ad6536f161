using Syncfusion.Windows.Shared;

namespace BelneVel.KrcOnline.CellDefinitionEditor.View 
{
    /// <summary>
	/// Interaction logic for AskDialog.xaml
	/// </summary>
    public partial class AskDialog : ChromelessWindow 
    {
    }
}
