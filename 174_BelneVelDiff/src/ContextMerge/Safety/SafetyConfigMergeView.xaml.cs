/*
 * Code-behind for the view shown for SafetyConfigMergeContext; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows.Controls;

namespace BelneVel.Diff.ContextMerge.Safety
{
    /// <summary>
    /// Interaction logic for SafetyConfigMergeView.xaml
    /// </summary>
    public partial class SafetyConfigMergeView : UserControl
    {
        public SafetyConfigMergeView()
        {
            this.InitializeComponent();
        }
    }
}
