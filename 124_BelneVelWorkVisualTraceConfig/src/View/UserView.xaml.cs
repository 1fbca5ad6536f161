/*
 * Code-behind of the user page that handles a mouse button event on a list. The list item under
 * the pointer is found by hit test and selected. Then the view model's command that adds all
 * instances for the selected available channel runs, if CanExecute allows. A click on empty space,
 * or a DataContext that is not an IUserPageViewModel, changes nothing.
 */
namespace BelneVel.WorkVisual.Trace.Config.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
    using BelneVel.Common.ViewModel;
    

    /// <summary>
    /// Interaction logic for UserView.xaml
    /// </summary>
    public partial class UserView : WPFViewBase
    {
        #region Constructors and Destructors


        /// <summary>
        /// Initializes a new instance of the UserView class.
        /// </summary>
        public UserView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region event handlers
        private void AddAllInstancesForSelectedAvailableChannel(
            object sender, MouseButtonEventArgs e)
        {
            ListViewItem clickedItem;
            IUserPageViewModel viewModel;

            // The item is found from the pointer position, because sender is the element the
            // handler is attached to, not the row that was clicked.
            clickedItem = this.GetClickedItem(sender, e);
            // Don't eat the event for empty spaces inside the list view
            if (clickedItem != null)
            {
                // The row is selected before the command runs, so the clicked row is the current
                // selection when the command executes.
                clickedItem.IsSelected = true;
            }
            else
            {
                return;
            }

            viewModel = this.DataContext as IUserPageViewModel;
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.AddAllInstancesForSelectedAvailableChannelCommand.CanExecute(null))
            {
                viewModel.AddAllInstancesForSelectedAvailableChannelCommand.Execute(null);
           }

        }
        #endregion

        #region internal functionality
        /// <summary>
        /// Returns the ListViewItem containing the point under the mouse, or null when the sender
        /// is not a UIElement, nothing is hit, or the hit element has no ListViewItem ancestor.
        /// </summary>
        private ListViewItem GetClickedItem(object sender, MouseButtonEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element == null) return null;

            // InputHitTest returns the topmost element at that point, usually a text or border
            // inside the row's template.
            var hitTestResult = element.InputHitTest(e.GetPosition(element));
            if (hitTestResult == null) return null;

            // The walk up the visual parents stops at the first ListViewItem; reaching the root
            // yields null, as for clicks on empty space.
            DependencyObject currentObject = VisualTreeHelper.GetParent((DependencyObject)hitTestResult);
            while (currentObject != null && !(currentObject is ListViewItem))
            {
                currentObject = VisualTreeHelper.GetParent(currentObject);
            }
            if (currentObject == null) return null;

            return (ListViewItem)currentObject;
        }
        #endregion
    }
}
