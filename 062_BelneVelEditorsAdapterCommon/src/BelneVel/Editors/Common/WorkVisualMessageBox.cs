using System;
using System.Windows;
using BelneVel.Controls.MessageBox;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common
{
    /// <summary>
    ///     Class which shows different messageboxes during workvisual runtime.
    /// </summary>
    public class WorkVisualMessageBox : IMessageBox
    {
        #region Implementation of IMessageBox

        /// <summary>
        ///     Shows a messagebox depending on the specified parameters and returns a <see cref="T:System.Boolean" />-value.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="title">title</param>
        /// <param name="type">type</param>
        /// <returns></returns>
        public bool Show(string message, string title, MessageType type)
        {
            // Returns true only for a Yes result; every other result gives false.
            return ShowMessageBox(
                       message,
                       title,
                       GetButtons(type),
                       GetIcon(type),
                       null) == MessageResult.Yes;
        }

        /// <summary>
        ///     Shows a messagebox depending on the specified parameters and returns a <see cref="T:System.Boolean" />-value.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public bool Show(string message, MessageType type)
        {
            // The title falls back to the application's product name.
            return Show(message, BelneVel.AFApplicationCore.TheApplication.ProductName, type);
        }

        /// <summary>
        ///     Shows a messagebox depending on the specified parameters and returns a <see cref="MessageResult" />-value depending
        ///     on the users choice.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="title">title</param>
        /// <param name="type">type</param>
        /// <param name="buttons">defines the button(s) the user has</param>
        /// <returns></returns>
        public MessageResult Show(string message, string title, MessageType type, MessageButton buttons)
        {
            return this.Show(message, title, type, buttons, null);
        }

        /// <summary>
        /// Shows a messagebox depending on the specified parameters and returns a <see cref="MessageResult"/>-value depending on the users choice.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="title">title</param>
        /// <param name="type">type</param>
        /// <param name="buttons">defines the button(s) the user has</param>
        /// <param name="automationId">automationId</param>
        /// <returns></returns>
        public MessageResult Show(string message, string title, MessageType type, MessageButton buttons, string automationId)
        {
          // MessageButton is cast straight to MessageBoxButton, so both enums must keep the same
          // numeric values. A value with no counterpart is passed on without a check.
          return ShowMessageBox(
                       message,
                       title,
                       (MessageBoxButton)buttons,
                       GetIcon(type),
                       automationId);
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Returns the buttons shown for the given message type.
        /// </summary>
        /// <param name="type">type</param>
        /// <returns></returns>
        private static MessageBoxButton GetButtons(MessageType type)
        {
            // Only Question gets two buttons (Yes and No); every other type gets a single OK.
            if (type == MessageType.Question)
            {
                return MessageBoxButton.YesNo;
            }

            return MessageBoxButton.OK;
        }

        /// <summary>
        ///     Returns the icon shown for the given message type.
        /// </summary>
        /// <param name="type">type</param>
        /// <returns></returns>
        private static MessageBoxImage GetIcon(MessageType type)
        {
            // Each MessageType maps to exactly one icon. An undefined value throws
            // ArgumentOutOfRangeException, so a new MessageType member needs its own case here.
            switch (type)
            {
                case MessageType.None:
                    return MessageBoxImage.None;
                case MessageType.Error:
                    // Hand, Exclamation and Asterisk share their values with Error, Warning and
                    // Information in MessageBoxImage.
                    return MessageBoxImage.Hand;
                case MessageType.Warning:
                    return MessageBoxImage.Exclamation;
                case MessageType.Question:
                    return MessageBoxImage.Question;
                case MessageType.Information:
                    return MessageBoxImage.Asterisk;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        /// <summary>
        ///     Shows the messagebox dialog and returns the users choice.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="title">title</param>
        /// <param name="buttons">buttons</param>
        /// <param name="getIcon">icon</param>
        /// <param name="automationId">automationId</param>
        /// <returns></returns>
        private MessageResult ShowMessageBox(string message, string title, MessageBoxButton buttons, MessageBoxImage getIcon, string automationId = null)
        {
            // The result is read from the view model once ShowWpfDialog returns, so the dialog
            // must have set it by then.
            var viewModel = new LandaliaMessageBoxViewModel(message, title, buttons, getIcon);
            // automationId may be null; the three-argument Show overloads pass null.
            BelneVel.AFApplicationCore.TheApplication.ShowWpfDialog(
                new LandaliaMessageBoxDialog
                {
                    DataContext = viewModel,
                    AutomationId = automationId
                });
            return viewModel.Result;
        }

        #endregion
    }
}
