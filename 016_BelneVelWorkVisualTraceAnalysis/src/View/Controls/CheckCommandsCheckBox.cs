/*
 * A CheckBox that runs one bindable command when it becomes checked and another when it becomes
 * unchecked, each with its own bindable parameter. Changing either command property moves the
 * CanExecuteChanged subscription from the old command to the new one and re-evaluates it at once.
 * When the relevant command is set, IsEnabled follows the command for the next toggle: while
 * unchecked it mirrors CheckCommand.CanExecute, while checked UncheckCommand.CanExecute. Dispose
 * removes the event subscriptions the control added to itself and to the current commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.WorkVisual.Trace.Analysis.util;

namespace BelneVel.WorkVisual.Trace.Analysis.View.Controls
{
    public class CheckCommandsCheckBox : CheckBox, IDisposable
    {
        #region Fields
        /// <summary>
        /// Passed to both CanExecute and Execute of CheckCommand; it has no change callback, so a
        /// new value only takes effect at the next toggle or CanExecuteChanged.
        /// </summary>
        public static readonly DependencyProperty CheckCommandParameterProperty =
            DependencyProperty.Register("CheckCommandParameter", typeof(object),
                typeof(CheckCommandsCheckBox), new PropertyMetadata(null));
        /// <summary>
        /// The change callback keeps the CanExecuteChanged subscription attached to whichever
        /// command is current.
        /// </summary>
        public static readonly DependencyProperty CheckCommandProperty = DependencyProperty.Register("CheckCommand",
            typeof(ICommand), typeof(CheckCommandsCheckBox), new PropertyMetadata(null, CheckCommandChangedCallback));
        public static readonly DependencyProperty UncheckCommandParameterProperty =
            DependencyProperty.Register("UncheckCommandParameter", typeof(object),
                typeof(CheckCommandsCheckBox), new PropertyMetadata(null));
        public static readonly DependencyProperty UncheckCommandProperty = DependencyProperty.Register("UncheckCommand",
            typeof(ICommand), typeof(CheckCommandsCheckBox), new PropertyMetadata(null, UncheckCommandChangedCallback));

        /// <summary>
        /// Set once Dispose(bool) has run, so repeated Dispose calls do nothing.
        /// </summary>
        private bool disposed;
        #endregion

        #region Constructors
        /// <summary>
        /// Command execution is tied to the CheckBox's own Checked and Unchecked events, which fire
        /// after IsChecked has already changed.
        /// </summary>
        public CheckCommandsCheckBox() {
            this.Checked += OnChecked;
            this.Unchecked += OnUnchecked;
        }
        #endregion

        #region Publics

        #region IDisposable methods
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties
        public ICommand CheckCommand
        {
            get => (ICommand) GetValue(CheckCommandProperty);
            set => SetValue(CheckCommandProperty, value);
        }

        public object CheckCommandParameter
        {
            get => GetValue(CheckCommandParameterProperty);
            set => SetValue(CheckCommandParameterProperty, value);
        }

        public ICommand UncheckCommand
        {
            get => (ICommand)GetValue(UncheckCommandProperty);
            set => SetValue(UncheckCommandProperty, value);
        }

        public object UncheckCommandParameter
        {
            get => GetValue(UncheckCommandParameterProperty);
            set => SetValue(UncheckCommandParameterProperty, value);
        }
        #endregion
        #endregion

        #region Static members
        /// <summary>
        /// Detaching the old command first keeps its CanExecuteChanged from still toggling
        /// IsEnabled; a null old or new value fails the type pattern and is skipped.
        /// </summary>
        private static void CheckCommandChangedCallback(DependencyObject dependencyObject,
                                                        DependencyPropertyChangedEventArgs
                                                            dependencyPropertyChangedEventArgs) {
            if (dependencyObject is CheckCommandsCheckBox checkCommandsCheckBox) {
                if (dependencyPropertyChangedEventArgs.OldValue is ICommand oldCheckCommand) {
                    checkCommandsCheckBox.DetachCheckCommandChanged(oldCheckCommand);
                }

                if (dependencyPropertyChangedEventArgs.NewValue is ICommand newCheckCommand) {
                    checkCommandsCheckBox.AttachCheckCommandChanged(newCheckCommand);
                }
            }
        }
        private static void UncheckCommandChangedCallback(DependencyObject dependencyObject,
                                                          DependencyPropertyChangedEventArgs
                                                              dependencyPropertyChangedEventArgs) {
            if (dependencyObject is CheckCommandsCheckBox checkCommandsCheckBox) {
                if (dependencyPropertyChangedEventArgs.OldValue is ICommand oldCommand) {
                    checkCommandsCheckBox.DetachUncheckCommandChanged(oldCommand);
                }

                if (dependencyPropertyChangedEventArgs.NewValue is ICommand newCommand) {
                    checkCommandsCheckBox.AttachUncheckCommandChanged(newCommand);
                }
            }
        }


        #endregion

        #region P-I-V-O-T

        /// <summary>
        /// Calls the handler right after subscribing so IsEnabled reflects the new command
        /// immediately instead of waiting for its next CanExecuteChanged.
        /// </summary>
        private void AttachCheckCommandChanged(ICommand checkCommand)
        {
            checkCommand.CanExecuteChanged += CheckCommandExecuteChanged;
            CheckCommandExecuteChanged(this, EventArgs.Empty);
        }

        private void AttachUncheckCommandChanged(ICommand uncheckCommand)
        {
            uncheckCommand.CanExecuteChanged += UncheckCommandExecuteChanged;
            UncheckCommandExecuteChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Sets IsEnabled from CheckCommand only while the box is unchecked or indeterminate, the
        /// states in which checking is the next action; with IsChecked true the UncheckCommand
        /// decides instead.
        /// </summary>
        private void CheckCommandExecuteChanged(object sender, EventArgs e)
        {
            if (CheckCommand == null)
            {
                return;
            }

            if (IsChecked != null && IsChecked.Value)
            {
                return;
            }
            IsEnabled = CheckCommand.CanExecute(CheckCommandParameter);
        }


        private void DetachCheckCommandChanged(ICommand checkCommand)
        {
            checkCommand.CanExecuteChanged -= CheckCommandExecuteChanged;
        }

        private void DetachUncheckCommandChanged(ICommand uncheckCommand)
        {
            uncheckCommand.CanExecuteChanged -= UncheckCommandExecuteChanged;
        }

        /// <summary>
        /// Unhooks the control's own handlers and the current commands' handlers; the disposing
        /// flag and the disposed guard follow the standard dispose pattern.
        /// </summary>
        private void Dispose(bool disposing) {
            if (disposed) {
                return;
            }

            if (disposing) {
                Checked -= OnChecked;
                Unchecked -= OnUnchecked;
                if (CheckCommand != null) {
                    CheckCommand.CanExecuteChanged -= CheckCommandExecuteChanged;
                }

                if (UncheckCommand != null)
                {
                    UncheckCommand.CanExecuteChanged -= UncheckCommandExecuteChanged;
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Example: the box is unchecked and CheckCommand can execute, so it is enabled; the user
        /// checks it, CheckCommand executes, then IsEnabled becomes
        /// UncheckCommand.CanExecute(UncheckCommandParameter), and a false result leaves the box
        /// checked and disabled. If CheckCommand cannot execute, the box stays checked anyway.
        /// </summary>
        private void OnChecked(object sender, RoutedEventArgs e) {
            if (CheckCommand != null && CheckCommand.CanExecute(CheckCommandParameter)) {
                CheckCommand.Execute(CheckCommandParameter);
            }

            UncheckCommandExecuteChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Mirror of OnChecked: runs UncheckCommand if allowed, then lets CheckCommand decide
        /// whether the box may be checked again.
        /// </summary>
        private void OnUnchecked(object sender, RoutedEventArgs routedEventArgs)
        {
            if (UncheckCommand != null && UncheckCommand.CanExecute(UncheckCommandParameter))
            {
                UncheckCommand.Execute(UncheckCommandParameter);
            }

            CheckCommandExecuteChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Applies while the box is checked or indeterminate; for an indeterminate box both
        /// handlers pass their checks, so whichever runs last sets IsEnabled.
        /// </summary>
        private void UncheckCommandExecuteChanged(object sender, EventArgs e)
        {
            if (UncheckCommand == null)
            {
                return;
            }

            if (IsChecked != null && !IsChecked.Value)
            {
                return;
            }

            IsEnabled = UncheckCommand.CanExecute(UncheckCommandParameter);
        }
        #endregion
    }
}
