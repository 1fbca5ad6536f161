/*
 * Code-behind for the configuration page that turns mouse and drag gestures into view-model
 * actions. A left press on a function records a start point, and mouse moves start a Move drag
 * once past the system drag thresholds. Double-click and drop both run
 * AddInspectionFunctionCommand with a null parameter, so the dropped data is never read here.
 * Opening a step's expander selects that step.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages {
    using ViewModels.Adapters;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.Logging;
    using Contracts.Data.ViewModels;
    using WizardCommon.Views.Pages;

    public partial class ConfigurationPage : ViewPageBase {
        /// <summary>
        /// Window-relative point of the last left press on a function; DragMove measures offsets
        /// from it.
        /// </summary>
        private Point startPoint;

        public ConfigurationPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Logs an error and returns true when the data context is not an IConfigurationViewModel;
        /// callers then stop.
        /// </summary>
        private static bool CheckDataContextForNull(IConfigurationViewModel dataContext) {
            if (dataContext == null) {
                DebugLogger.WriteError("General", "The data context of '{0}' was not of expected type ({1}).".FormatInvariant(typeof(ConfigurationPage).Name, typeof(IConfigurationViewModel).Name), -1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Climbs the visual tree, returning current itself if already a T, or null once the root
        /// is passed.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current)
            where T : DependencyObject {
            do {
                if(current is T) {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            } while (current != null);

            return null;
        }

        private void AddFunctionOnDoubleClick(object sender, MouseButtonEventArgs e) {
            ExecuteAddSelectedFunctionCommand();
        }

        private void DragEnterConfiguredFunctions(object sender, DragEventArgs e) {
            if(sender == e.Source) {
                // The item is dropped in no man's land. Show 'drop not allowed'.
                e.Effects = DragDropEffects.None;
            }
        }

        private void DragMove(object sender, MouseEventArgs e) {
            // Get the current mouse position
            Point mousePos = e.GetPosition(null);
            // Start minus current: a press at (100,100) with the pointer at (103,100) gives diff.X
            // = -3, and only its absolute value is compared.
            Vector diff = startPoint - mousePos;

            if(e.LeftButton == MouseButtonState.Pressed) {
                // Only if one of the two offsets exceeds the respective minimum distance the drag and drop is continued.
                if(Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance) {
                    // Find the item to drag
                    var listBox = sender as ListBox;
                    // The original source can be an element nested inside the item, so the
                    // container is found by climbing.
                    var draggedItem = FindAncestor<ListBoxItem>((DependencyObject)e.OriginalSource);

                    // Initialize the drag & drop operation
                    if(listBox != null && draggedItem != null) {
                        // The data item behind the container becomes the payload; DoDragDrop
                        // returns only when the drag ends.
                        var dragData = new DataObject((InspectionFunctionAdapter)listBox.ItemContainerGenerator.ItemFromContainer(draggedItem));
                        DragDrop.DoDragDrop(draggedItem, dragData, DragDropEffects.Move);
                    }
                }
            }
        }

        private void DropInspectionFunction(object sender, DragEventArgs e) {
            ExecuteAddSelectedFunctionCommand();
        }

        private void ExecuteAddSelectedFunctionCommand() {
            var dataContext = DataContext as IConfigurationViewModel;
            if (CheckDataContextForNull(dataContext)) {
                return;
            }

            ICommand addCommand = dataContext.AddInspectionFunctionCommand;
            // CanExecute and Execute both get null, so the command acts on state the view model
            // already holds.
            if (addCommand.CanExecute(null)) {
                addCommand.Execute(null);
            }
        }

        private void ExpanderOpens(object sender, RoutedEventArgs e) {
            var expander = sender as Expander;
            if (expander != null) {
                var inspectionStepAdapter = expander.DataContext as InspectionStepAdapter;
                if(inspectionStepAdapter != null && !inspectionStepAdapter.IsSelected) {
                    inspectionStepAdapter.IsSelected = true;
                }
            }
        }

        private void KeyPressedOnInspectionStep(object sender, KeyEventArgs e) {
        }

        private void PreviewMouseLeftButtonDownOnInspectionFunction(object sender, MouseButtonEventArgs e) {
            // Uses the same window-relative coordinates as DragMove, so their difference is a true
            // offset.
            startPoint = e.GetPosition(null);
        }
    }
}
