/*
 * Implements the message-box contract on top of the product's message box by mapping message types
 * to icons and buttons. The bool overloads report whether OK was chosen, and the title-less one
 * uses the application's product name as title. The result-returning overloads cast the requested
 * buttons and the returned result directly between enum types.
 */
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkVisualCommonUI;
using System;
using System.Windows;

namespace BelneVel.WorkOnlineWorkVisual
{
	public class WorkVisualMessageBox : IMessageBox
	{
		public bool Show(string message, string title, MessageType type)
		{
			return LandaliaMessageBox.Show(message, title, GetButtons(type), GetIcon(type)) == MessageBoxResult.OK;
		}

		public bool Show(string message, MessageType type)
		{
			return Show(message, AFApplicationCore.TheApplication.ProductName, type);
		}

        public MessageResult Show(string message, string title, MessageType type, MessageButton buttons)
        {
            return Show(message, title, type, buttons, null);
        }

        public MessageResult Show(string message, string title, MessageType type, MessageButton buttons, string automationId)
        {
            return (MessageResult)LandaliaMessageBox.Show(message, title, (MessageBoxButton)buttons, GetIcon(type));
        }

        /// <summary>
        /// Only YesNoCancel gets an OK and Cancel pair; every other type shows OK alone.
        /// </summary>
        private static MessageBoxButton GetButtons(MessageType type)
        {
            if (type == MessageType.YesNoCancel)
            {
                return MessageBoxButton.OKCancel;
            }
            return MessageBoxButton.OK;
        }

		private static MessageBoxImage GetIcon(MessageType type)
		{
			switch (type)
			{
			case MessageType.None:
				return MessageBoxImage.None;
			case MessageType.Stop:
				return MessageBoxImage.Hand;
			case MessageType.Warning:
				return MessageBoxImage.Exclamation;
			case MessageType.YesNoCancel:
				return MessageBoxImage.Question;
			default:
				// Any type outside the four handled values throws, and every Show path hits this
				// because each one calls GetIcon.
				throw new ArgumentOutOfRangeException("type");
			}
		}
	}
}
