using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  [ToolboxItem(false)]
  public partial class CP5614SuccessPage : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CP5614SuccessPage" /> class.
    /// </summary>
    public CP5614SuccessPage()
    {
      // Text and layout of both labels come from the localized resources.
      this.InitializeComponent();
    }
  }
}
