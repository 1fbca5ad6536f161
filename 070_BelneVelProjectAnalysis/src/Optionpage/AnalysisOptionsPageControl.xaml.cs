/*
 * WPF view shown inside the options page; Initialize sets its DataContext to that page.
 */
using System.Windows.Controls;

namespace BelneVel.ProjectAnalysis.Optionpage
{
  public partial class AnalysisOptionsPageControl : UserControl
  {
    #region Constructor

    public AnalysisOptionsPageControl()
    {
      InitializeComponent();
    }

    #endregion Constructor
  }
}
