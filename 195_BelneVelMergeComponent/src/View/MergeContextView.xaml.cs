using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// View of the context selection step: the merge contexts with their previews.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MergeContextView : UserControl
    {
        public MergeContextView()
        {
            InitializeComponent();
            showOnlyEnabledCheckBox.Content = Properties.Resources.ShowOnlyEnabled;
        }
    }
}
