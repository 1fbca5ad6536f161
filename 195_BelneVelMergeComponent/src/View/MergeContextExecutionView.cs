using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.Merge.UI;
using BelneVel.MergeComponent.ViewModel;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// View of the execution step: the view of the merge context the step executes (its own view, or
    /// the one its view attribute names), resolved through the dialog's view manager.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MergeContextExecutionView : ContentControl
    {
        private readonly IViewManager viewManager;

        public MergeContextExecutionView([NotNull] IViewManager viewManager)
        {
            this.viewManager = viewManager;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var context = (DataContext as MergeContextExecutionStep)?.Data?.Context;
            Content = context != null ? viewManager.GetView(context) : null;
        }
    }
}
