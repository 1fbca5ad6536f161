/*
 * Stops the Up and Down arrow keys in the tools ListView from passing beyond the first or last
 * entry. It hooks PreviewKeyDown on the associated ListView and marks the key as handled at those
 * edges, so the ListView's own key handling does not run. The last-entry test uses the bound view
 * model's ToolConfigurations count, so that property must be set before a Down key arrives.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;
using BelneVel.Diff.MergeTools.ViewModels;

namespace BelneVel.Diff.MergeTools.Views.Behaviors
{
    public class ListViewKeyboardArrowKeysBehavior : Behavior<UIElement>
    {
        private ListView listView;

        public static readonly DependencyProperty ExternalToolsOptionViewModelProperty =
            DependencyProperty.Register("ExternalToolsOptionViewModel", typeof(ExternalToolsOptionViewModel),
                typeof(ListViewKeyboardArrowKeysBehavior),
                new PropertyMetadata(null));

        public ExternalToolsOptionViewModel ExternalToolsOptionViewModel
        {
            get { return (ExternalToolsOptionViewModel)GetValue(ExternalToolsOptionViewModelProperty); }
            set { SetValue(ExternalToolsOptionViewModelProperty, value); }
        }

        protected override void OnAttached()
        {
            // If the behavior is attached to anything other than a ListView, no handler is added.
            this.listView = this.AssociatedObject as ListView;

            if (this.listView != null)
            {
                this.listView.PreviewKeyDown += ListViewOnPreviewKeyDown;
            }

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            listView.PreviewKeyDown -= ListViewOnPreviewKeyDown;

            base.OnDetaching();
        }

        private void ListViewOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (sender != null && listView.Equals(sender))
            {
                // Example with three tools: at selected index 2, Down gives 3 == 3 and is handled.
                // Up is handled only at index 0.
                if ((keyEventArgs.Key == Key.Down &&
                     ExternalToolsOptionViewModel.ToolConfigurations.Count == listView.SelectedIndex + 1)
                    || (keyEventArgs.Key == Key.Up && listView.SelectedIndex == 0))
                {
                    keyEventArgs.Handled = true;
                }
            }
        }
    }
}
