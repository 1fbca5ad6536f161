/*
 * Implements the UI Automation Value pattern for an editor, which also serves as a small command
 * channel. A client first sets the fixed marker string, then sets a command such as "Select;3;4"
 * or "GetSelection". The next read of Value returns the stored result once. Reads after that
 * return the editor text again.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace BelneVel.Editors.Common
{
	public class EditorContainerAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
	{
		private readonly LandaliaTextEditor editor;
		/// <summary>
		/// command is set by the marker string and is consumed by the next SetValue; result and
		/// resultAvailable hold a single pending reply for Value.
		/// </summary>
		private bool command;
		private string result;
		private bool resultAvailable;

		public EditorContainerAutomationPeer(FrameworkElement owner)
			: base(owner)
		{
			// The owner is either the editor itself or an EditorContainer whose Editor is used;
			// any other owner makes the cast throw.
			var element = owner as LandaliaTextEditor;
			if (element == null)
			{
				editor = ((EditorContainer)owner).Editor;
			}
			else
			{
				editor = element;
			}
		}

		#region IValueProvider

		public bool IsReadOnly
		{
			get { return editor.IsReadOnly; }
		}

		public string Value
		{
			get
			{
				if (resultAvailable == true)
				{
					var resultString = new StringBuilder(result);
					ResultWasSend();
					// A null or empty result, such as the one left by a successful Select, reaches
					// the client as null.
					return (string.IsNullOrEmpty(resultString.ToString()) == true) ? null : resultString.ToString();
				}
				return editor.Text;
			}
		}

		#endregion

		public override object GetPattern(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.Value)
			{
				return this;
			}

			return base.GetPattern(patternInterface);
		}

		/// <summary>
		/// Sets the TextEditor's Text to @<paramref name="value"/>
		/// or handle a command.
		/// </summary>
		public void SetValue(string value)
		{
			// Whatever value follows the marker is run as a command, even if it is not a known
			// one.
			if (command == true)
			{
				command = false;
				HandleCommand(value);
				return;
			}
			if (SetCommandFlag(value) == true)
			{
				return;
			}
			editor.Text = value;
		}

		private void GetSelection()
		{
			if (editor.TextArea.Selection.IsEmpty == true)
			{
				// A client can tell an empty selection from a real one because a real selection
				// never has a negative offset.
				SetResult("-1;-1;");
			}
			else
			{
				var offset = editor.SelectionStart;
				var length = editor.SelectionLength;
				var text = editor.SelectedText;
				// The selected text comes last because it may itself contain semicolons.
				SetResult(string.Format("{0};{1};{2}", offset, length, text));
			}
		}

		private void HandleCommand(string value)
		{
			// Empty entries are dropped, so ";;" gives no parts and "Select;;3;4" still has three.
			var parts = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

			if (parts.Length < 1)
			{
				SetResult("NoValidCommand");
				return;
			}

			switch (parts[0])
			{
			case "Select":
				Select(parts);
				break;

			case "GetSelection":
				GetSelection();
				break;

			default:
				SetResult("CommandNotFound");
				break;
			}
		}

		private void ResultWasSend()
		{
			resultAvailable = false;
			result = null;
		}

		private void Select(string[] parts)
		{
			if (parts.Length != 3)
			{
				SetResult("SelectRequiresTwoParameters");
				return;
			}

			try
			{
				var offset = int.Parse(parts[1]);
				var length = int.Parse(parts[2]);

				// With TextLength 10, offset 8 and length 5 give 13, so the reply is
				// IndexOutOfRange. Offset 10 and length 0 give exactly 10 and are selected.
				if (offset + length > editor.Document.TextLength)
				{
					if (offset >= editor.Document.TextLength)
					{
						SetResult("OffsetOutOfRange");
					}
					else
					{
						SetResult("IndexOutOfRange");
					}
				}
				else
				{
					editor.Select(offset, length);

					SetResult(null);
				}
			}
			catch (Exception)
			{
				// Parts that are not integers make int.Parse throw, and the client sees
				// UnknownError.
				SetResult("UnknownError");
			}
		}

		private bool SetCommandFlag(string value)
		{
			if (value == "IUACommand{3BE40B46-48F6-49FA-B3B0-1E55023E8B0C}")
			{
				command = true;
				return true;
			}
			return false;
		}

		private void SetResult(string key)
		{
			resultAvailable = true;
			result = key;
		}
	}
}
