using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// Placeholder shown for a step or context that has no view.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class UnresolvedView : UserControl
    {
        public UnresolvedView()
        {
            InitializeComponent();
            text.Text = Properties.Resources.Unknown;
        }
    }
}
