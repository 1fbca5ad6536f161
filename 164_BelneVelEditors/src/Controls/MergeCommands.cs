namespace BelneVel.Editors.Controls
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Microsoft.Win32;

    using BelneVel.Editors.Merge;

    /// <summary>
    /// Provides Diff commands.
    /// </summary>
    public static class MergeCommands
    {
        /// <summary>
        /// Gets the routed command to load a file.
        /// </summary>
        public static RoutedUICommand LoadFile { get; } =
                                       new RoutedUICommand(
                                               "LoadFile",
                                               "LoadFileCommand",
                                               typeof(MergeControl),
                                               new InputGestureCollection { new KeyGesture(Key.O, ModifierKeys.Control) });

        /// <summary>
        /// Gets the routed command.
        /// </summary>
        public static RoutedUICommand Merge { get; } =
                               new RoutedUICommand(
                                       "Merge",
                                       "MergeCommand",
                                       typeof(MergeControl),
                                       new InputGestureCollection { new KeyGesture(Key.M, ModifierKeys.Control) });

        /// <summary>
        /// Gets the routed command.
        /// </summary>
        public static RoutedUICommand MoveToNext { get; } =
                                       new RoutedUICommand(
                                               "MoveToNext",
                                               "MoveToNextCommand",
                                               typeof(MergeControl),
                                               new InputGestureCollection { new KeyGesture(Key.Down, ModifierKeys.Alt) });

        /// <summary>
        /// Gets the routed command.
        /// </summary>
        public static RoutedUICommand MoveToPrevious { get; } =
                                                            new RoutedUICommand(
                                                                    "MoveToPrevious",
                                                                    "MoveToPreviousCommand",
                                                                    typeof(MergeControl),
                                                                    new InputGestureCollection { new KeyGesture(Key.Up, ModifierKeys.Alt) });

        /// <summary>
        /// Determines whether the file can be loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public static void CanExecuteLoadFile(object sender, CanExecuteRoutedEventArgs e)
        {
            MergeEditor editor = GetMergeEditor(sender, e.Parameter);
            e.CanExecute = editor != null;
        }

        /// <summary>
        /// Determines whether the file can be merged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public static void CanExecuteMerge(object sender, CanExecuteRoutedEventArgs e)
        {
            // A sender that is not a MergeControl gives null here, so the command is disabled
            // instead of throwing.
            e.CanExecute = GetSelectedMergeElement(sender as MergeControl) != null;
        }

        /// <summary>
        /// Determines whether the cursor can be moved to the next element.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public static void CanExecuteMoveToNext(object sender, CanExecuteRoutedEventArgs e)
        {
            var control = sender as MergeControl;
            // This only checks that there are elements. With none, the execute handler returns
            // without changing the selection.
            e.CanExecute = control != null && control.Elements.Count > 0;
        }

        /// <summary>
        /// Determines whether the cursor can be moved to the previous element.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        public static void CanExecuteMoveToPrevious(object sender, CanExecuteRoutedEventArgs e)
        {
            var control = sender as MergeControl;
            e.CanExecute = control != null && control.Elements.Count > 0;
        }

        /// <summary>
        /// Performs a file load operation.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public static void ExecuteLoadFile(object sender, ExecutedRoutedEventArgs e)
        {
            MergeEditor editor = GetMergeEditor(sender, e.Parameter);
            if (editor == null)
            {
                return;
            }

            var dlg = new OpenFileDialog();
            if (dlg.ShowDialog() == true)
            {
                editor.LoadFile(dlg.FileName);
            }
        }

        /// <summary>
        /// Executes the merging.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public static void ExecuteMerge(object sender, ExecutedRoutedEventArgs e)
        {
            var mergeControl = sender as MergeControl;
            if (mergeControl == null)
            {
                return;
            }

            // Merge works only on the element in the shared selection, so nothing happens until a
            // difference has been selected.
            IMergeElement element = GetSelectedMergeElement(mergeControl);
            if (element == null)
            {
                return;
            }

            // The manager changes the destination document, and that edit also restarts the
            // delayed comparison through TextChanged.
            mergeControl.MergeManager.Merge(
                                element,
                                mergeControl.SourceEditor.Document,
                                mergeControl.DestinationEditor.Document);

            // Comparing again at once means the move below searches the updated elements and not
            // the ones before the merge.
            mergeControl.UpdateComparison();

            // The selection still holds the merged element, so the search starts from its line and
            // goes to the next difference after it.
            ExecuteMoveToNext(mergeControl, e);
        }

        /// <summary>
        /// Executes the next element search.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public static void ExecuteMoveToNext(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as MergeControl;
            if (control == null)
            {
                return;
            }

            // The caret line of the destination is only the starting point when nothing is
            // selected.
            int line = control.DestinationEditor.TextArea.Caret.Line;

            if (control.SharedSelection.SelectedElement != null)
            {
                line = GetLine(control.SharedSelection.SelectedElement);
            }

            var orderedElements = control.Elements.OrderBy(GetLine).ToArray();
            if (orderedElements.Length == 0)
            {
                return;
            }

            // If no element lies below the starting line, the first element is chosen, so moving
            // down past the last difference goes back to the first.
            var selection = orderedElements[0];
            foreach (var element in orderedElements)
            {
                // Only elements on a strictly greater line are picked, so elements on the same
                // line as the current one are skipped.
                if (line < GetLine(element))
                {
                    selection = element;
                    break;
                }
            }

            control.SharedSelection.SelectedElement = selection;
        }

        /// <summary>
        /// Moves to the previous element.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        public static void ExecuteMoveToPrevious(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as MergeControl;
            if (control == null)
            {
                return;
            }

            int line = control.DestinationEditor.TextArea.Caret.Line;

            if (control.SharedSelection.SelectedElement != null)
            {
                line = GetLine(control.SharedSelection.SelectedElement);
            }

            var orderedElements = control.Elements.OrderByDescending(GetLine).ToArray();
            if (orderedElements.Length == 0)
            {
                return;
            }

            // The list is sorted with the highest line first, and the first element is the
            // fallback, so moving up past the first difference goes round to the last.
            var selection = orderedElements[0];
            foreach (var element in orderedElements)
            {
                if (line > GetLine(element))
                {
                    selection = element;
                    break;
                }
            }

            control.SharedSelection.SelectedElement = selection;
        }

        /// <summary>
        /// Gets the line.
        /// </summary>
        /// <param name="selectedElement">The selected merge element.</param>
        /// <returns>The line depending on the type.</returns>
        static int GetLine(IMergeElement selectedElement)
        {
            // Added elements are placed by their line in the source, and all other types by their
            // line in the destination. Lines from both sides are sorted together.
            if (selectedElement.Type == ElementType.Added)
            {
                return selectedElement.Source.Line;
            }

            return selectedElement.Destination.Line;
        }

        /// <summary>
        /// Determines whether the data source is <see cref="MergeEditor"/> or the scope is <see cref="MergeEditor"/> and the
        /// content source is <see cref="MergeEditor"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="parameter">The content source of the sender.</param>
        /// <returns>An instance of <see cref="MergeEditor"/> or <c>null</c>.</returns>
        static MergeEditor GetMergeEditor(object sender, object parameter)
        {
            // The sender is used when it is an editor itself; otherwise the command parameter is
            // checked.
            if (sender is MergeEditor editor)
            {
                return editor;
            }

            return parameter as MergeEditor;
        }

        /// <summary>
        /// Gets the selected merge element of the given control.
        /// </summary>
        /// <param name="mergeControl">The merge control.</param>
        /// <returns>An instance of <see cref="IMergeElement"/> or <c>null</c>.</returns>
        static IMergeElement GetSelectedMergeElement(MergeControl mergeControl)
        {
            return mergeControl?.SharedSelection?.SelectedElement;
        }
    }
}
