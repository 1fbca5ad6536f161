/*
 * Ties a button's enabled state and its click to a held CommandCall. Clicking runs the call and
 * then re-reads IsEnabled. Attaching a view or changing AttachedCommand also re-reads IsEnabled.
 * While no call is held, the button is disabled and clicks go only to the base handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.Controls;

using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;

using System.Windows;

namespace BelneVel.Technology.Controls
{
    public class CommandButton : DelayedButton, IRegisteredViewElement, IDisposable
    {
        /// <summary>
        /// Call that is run on click and asked for IsEnabled. A null value means disabled and
        /// nothing to execute. Dispose clears it.
        /// </summary>
        private CommandCall command;

        public CommandButton() : base()
        {
        }

        /// <summary>
        /// Solution command name to be attached to this Button
        /// </summary>
        public string AttachedCommand
        {
            get { return (string)GetValue(AttachedCommandProperty); }
            set
            {
                SetValue(AttachedCommandProperty, value);
            }
        }

        #region IRegisteredViewElement interface

        public void UpdateEnabledState()
        {
            // A missing call yields false, so the button stays disabled until a call is present.
            IsEnabled = command?.IsEnabled ?? false;
        }

        public void AttachView(WPFViewBase view)
        {
            UpdateCommand();
        }

        public void UpdateLocalizedValues()
        {
            /* nothing to do*/
        }

        #endregion IRegisteredViewElement interface

        #region IDisposable Members

        public void Dispose()
        {
            command = null;
        }

        #endregion IDisposable Members

        protected override void OnClick()
        {
            if (command != null)
            {
                command.SafeExecute(null);
                // Re-reads the enabled state right after execution, so the button shows the call's
                // state after it ran.
                UpdateEnabledState();
            }

            base.OnClick();
        }

        static public readonly DependencyProperty AttachedCommandProperty =
             DependencyProperty.Register("AttachedCommand", typeof(string), typeof(CommandButton));

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only AttachedCommand changes lead to a refresh. Every other property goes only to
            // the base handler.
            if (e.Property == AttachedCommandProperty)
            {
                UpdateCommand();
            }
        }

        private void UpdateCommand()
        {
            UpdateEnabledState();
        }
    }
}
