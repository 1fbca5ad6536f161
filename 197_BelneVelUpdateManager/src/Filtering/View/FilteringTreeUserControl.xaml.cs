/*
 * Code-behind for the filter tree control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.Filtering.View
{
    [ExcludeFromCodeCoverage]
    public partial class FilteringTreeUserControl
    {
        public FilteringTreeUserControl()
        {
            InitializeComponent();
        }
    }
}
