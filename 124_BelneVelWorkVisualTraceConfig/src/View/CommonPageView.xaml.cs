/*
 * Code-behind of the common page, with no logic beyond building the view from its XAML in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.Common.ViewModel;

namespace BelneVel.WorkVisual.Trace.Config.View
{
    /// <summary>
    /// Interaction logic for CommonPageView.xaml
    /// </summary>
    public partial class CommonPageView : WPFViewBase
    {
        public CommonPageView()
        {
            InitializeComponent();
        }
    }
}
