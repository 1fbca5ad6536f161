using System.Windows.Controls;

namespace BelneVel.SafetyConfig.WorkVisualImpl.ImportParser
{
  /// <summary>
  /// ResultView is the main widow to show the result of a XML import process.
  /// </summary>
  public partial class ResultView : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ResultView"/> class.
    /// </summary>
    public ResultView()
    {
      // Loads the layout from ResultView.xaml.
      this.InitializeComponent();
    }
  }
}
