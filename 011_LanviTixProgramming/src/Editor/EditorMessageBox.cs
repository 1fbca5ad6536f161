/*
 * Adapts the editor library's message box contract to the host's message box service. It converts
 * the editor's message type, button and result enums to and from their WPF equivalents. The
 * overloads that take no button choice show only an OK button and return true when the result is
 * OK. The overload that takes buttons returns the converted result. Any enum value without a
 * mapping throws ArgumentOutOfRangeException.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using BelneVel.Editors.Common.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.Editor
{
	internal class EditorMessageBox : IMessageBox
	{
		/// <summary>
		/// Backing cache for ProductName, filled on first read from app configuration.
		/// </summary>
		private static string productName;

		/// <summary>
		/// Resolved through IoC when the type is first initialized, so the service must be
		/// registered before this class is first used.
		/// </summary>
		private static readonly IMessageBoxService MessageBoxService = IoC.Get<IMessageBoxService>();

		/// <summary>
		/// Reads the "ProductName" setting once and caches it. A null setting is queried again on
		/// every access, because the null-coalescing check sees null again.
		/// </summary>
		private static string ProductName =>
			productName ?? (productName = IoC.Get<IAppConfigSettings>().GetValue<string>("ProductName"));

		public bool Show(string message, string title, MessageType type) =>
			MessageBoxResult.OK == MessageBoxService.Show(message, title, MessageBoxButton.OK, GetImage(type));

		/// <summary>
		/// Uses the configured product name as the title when the caller supplies none.
		/// </summary>
		public bool Show(string message, MessageType type) =>
			MessageBoxResult.OK == MessageBoxService.Show(message, ProductName, MessageBoxButton.OK, GetImage(type));

		public MessageResult Show(string message, string title, MessageType type, MessageButton buttons) =>
			ConvertResult(MessageBoxService.Show(message, title, GetButton(buttons), GetImage(type)));

		/// <summary>
		/// Converts a <see cref="MessageBoxResult" /> into a <see cref="MessageResult" />.
		/// </summary>
		/// <param name="result">Result to be converted.</param>
		private static MessageResult ConvertResult(MessageBoxResult result)
		{
			switch (result)
			{
				case MessageBoxResult.None:
					return MessageResult.None;
				case MessageBoxResult.OK:
					return MessageResult.OK;
				case MessageBoxResult.Cancel:
					return MessageResult.Cancel;
				case MessageBoxResult.Yes:
					return MessageResult.Yes;
				case MessageBoxResult.No:
					return MessageResult.No;
				default:
					throw new ArgumentOutOfRangeException("result", result, null);
			}
		}

		/// <summary>
		/// Converts a <see cref="MessageType" /> into a <see cref="MessageBoxImage" />.
		/// </summary>
		/// <param name="type">Type to be converted.</param>
		private static MessageBoxImage GetImage(MessageType type)
		{
			switch (type)
			{
				case MessageType.None:
					return MessageBoxImage.None;
				case MessageType.Error:
					// Hand is the WPF stop/error icon. Exclamation and Asterisk likewise serve
					// warning and information.
					return MessageBoxImage.Hand;
				case MessageType.Warning:
					return MessageBoxImage.Exclamation;
				case MessageType.Question:
					return MessageBoxImage.Question;
				case MessageType.Information:
					return MessageBoxImage.Asterisk;
				default:
					throw new ArgumentOutOfRangeException("type", type, null);
			}
		}

		/// <summary>
		/// Converts a <see cref="MessageButton" /> into a <see cref="MessageBoxButton" />.
		/// </summary>
		/// <param name="buttons">Button to be converted.</param>
		private static MessageBoxButton GetButton(MessageButton buttons)
		{
			switch (buttons)
			{
				case MessageButton.OK:
					return MessageBoxButton.OK;
				case MessageButton.OKCancel:
					return MessageBoxButton.OKCancel;
				case MessageButton.YesNoCancel:
					return MessageBoxButton.YesNoCancel;
				case MessageButton.YesNo:
					return MessageBoxButton.YesNo;
				default:
					throw new ArgumentOutOfRangeException("buttons", buttons, null);
			}
		}
	}
}
