using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// View of the source selection step: the source providers and the chosen one's options.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MergeSourceSelectionView : UserControl
    {
        public MergeSourceSelectionView()
        {
            InitializeComponent();
            sourceLabel.Text = Properties.Resources.MergeSource;
        }
    }
}
