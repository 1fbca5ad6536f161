/*
 * Code-behind whose constructor only loads the view's XAML-defined content through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.Filtering.View
{
    [ExcludeFromCodeCoverage]
    public partial class FilteringMainView
    {
        public FilteringMainView()
        {
            InitializeComponent();
        }
    }
}
