/*
 * Code-behind for a toolbar control that takes a ProgramEditorCommands object through a dependency
 * property and handles two things itself. Drop-down toggle buttons open their attached context
 * menu when pressed, and are unchecked again when that menu closes, so the checked state follows
 * the open menu. A triple right-click writes the statement menu tree of Commands to the message
 * service resolved through IoC, as indented debug-level lines built by a recursive walk.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using TelveVo.Create3D;
using LanviTix.Programming.Editor.Ui.Models;
using LanviTix.Programming.Grouping;
using LanviTix.Programming.Grouping.Interfaces;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    /// <summary>
    /// Interaction logic for ProgramToolbar.xaml
    /// </summary>
    public partial class ProgramToolbar
    {
        /// <summary>
        /// Registered with a null default, so Commands stays null until it is bound; the
        /// triple-click dump checks for that before reading its menu items.
        /// </summary>
        public static readonly DependencyProperty CommandsProperty =
           DependencyProperty.Register("Commands", typeof(ProgramEditorCommands), typeof(ProgramToolbar), new PropertyMetadata(null));

        public ProgramEditorCommands Commands
        {
            get { return (ProgramEditorCommands)GetValue(CommandsProperty); }
            set { SetValue(CommandsProperty, value); }
        }

        public ProgramToolbar()
        {
            InitializeComponent();
        }

        #region Debug 

        /// <summary>
        /// Walks the menu tree depth first and writes one debug line per command or group, indented
        /// three spaces per nesting level; for example, indent 2 gives six leading spaces. Groups
        /// recurse into their SubStatements with indent + 1. Separators print a fixed dashed line
        /// with no indent, and items of any other type are skipped without output.
        /// </summary>
        private static void PrintMenuItems(IEnumerable<IStatementMenuItem> menuItems, IMessageService messageService, int indent)
        {
            foreach (var menuItem in menuItems)
            {
                var statementMenuItemViewModel = menuItem as StatementMenuItemViewModel;
                if (statementMenuItemViewModel != null)
                {
                    messageService.AppendMessage(
                        new string(' ', indent * 3) + "Command \"" + statementMenuItemViewModel.StatementCommand.Identifier +
                            "\" (DisplayName=" + statementMenuItemViewModel.StatementCommand.DisplayName + 
                            ", Parent=" + statementMenuItemViewModel.GroupDescription.GroupIdentifier + 
                            ", IconName=" + statementMenuItemViewModel.StatementCommand.IconName + 
                            ", " +
                            $"MergeOrder={statementMenuItemViewModel.GroupDescription.MergeOrder}, Type={statementMenuItemViewModel.StatementCommand.GetType()})",
                        MessageLevel.Debug);

                    // Moves straight to the next item, since a command item cannot also match the
                    // group or separator checks below.
                    continue;
                }

                var statementMenuGroupViewModel = menuItem as StatementMenuGroupViewModel;
                if (statementMenuGroupViewModel != null)
                {
                    messageService.AppendMessage(
                        new string(' ', indent * 3) + "Group \"" + statementMenuGroupViewModel.StatementGroup.Identifier +
                            "\" (DisplayName=" + statementMenuGroupViewModel.StatementGroup.DisplayName + 
                            ", Parent=" + statementMenuGroupViewModel.GroupDescription.GroupIdentifier + 
                            ", Icon=" + statementMenuGroupViewModel.StatementGroup.IconName + 
                            ", " +
                            $"MergeOrder={statementMenuGroupViewModel.GroupDescription.MergeOrder}, Type={statementMenuGroupViewModel.StatementGroup.GetType()})",
                        MessageLevel.Debug);

                    // The recursion prints a group's children directly under the group's own line,
                    // one level deeper.
                    PrintMenuItems(statementMenuGroupViewModel.SubStatements, messageService, indent + 1);

                    continue;
                }

                if (menuItem is StatementMenuSeparatorViewModel)
                {
                    messageService.AppendMessage("-----------------------------------------------------------", MessageLevel.Debug);
                }
            }
        }

        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the third click of a right-button click sequence triggers the dump; single and
            // double clicks return here untouched.
            if (e.ClickCount != 3)
            {
                return;
            }

            var items = Commands?.StatementMenuItems;
            if (items != null)
            {
                PrintMenuItems(items, IoC.Get<IMessageService>(), 0);
            }
        }
        #endregion

        #region DropDown
        /// <summary>
        /// Handling the press in the preview phase keeps the toggle button from processing the
        /// click itself. Its check state is set here instead, so it stays in step with the menu
        /// opened below it.
        /// </summary>
        private void DropDownPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var button = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (button == null) return;

            var contextMenu = button.ContextMenu;
            if (contextMenu == null) return;

            e.Handled = true;

            button.IsChecked = true;
            // Anchoring the menu to the pressed button lets ContextMenuClosed find that button
            // again through PlacementTarget.
            contextMenu.PlacementTarget = button;
            contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            contextMenu.IsOpen = true;
        }

        private void ContextMenuClosed(object sender, RoutedEventArgs e)
        {
            var cm = sender as ContextMenu;
            if (cm == null) return;

            // Relies on the PlacementTarget set in DropDownPreviewMouseDown, so a menu that uses
            // this handler needs a ToggleButton as its target.
            var toggleButton = (System.Windows.Controls.Primitives.ToggleButton)cm.PlacementTarget;
            toggleButton.IsChecked = false;
        }

        /// <summary>
        /// The Context Menu opens with a mouse down and is closed with a mouse up. This means if the mouse button is up, that the button is done.
        /// </summary>
        private void DropdownButtonMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the release handled stops it from routing further up the element tree.
            e.Handled = true;
        }
        #endregion
    }
}
