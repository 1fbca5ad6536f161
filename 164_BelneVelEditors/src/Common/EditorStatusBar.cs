/*
 * Adds a status bar to an editor. It shows the caret's line, column and offset, and the name of
 * the encoding the editor offers as a service. The caret text stays empty until the caret first
 * moves. Dispose removes the caret handler and drops the editor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace BelneVel.Editors.Common
{
	public class EditorStatusBar : StatusBar, IDisposable
	{
		private TextBlock textBlock;

		private TextBlock encondingTextBlock;

		public EditorStatusBar(LandaliaTextEditor editor)
		{
			Editor = editor;

			textBlock = new TextBlock();
			encondingTextBlock = new TextBlock()
			{
				DataContext = this
			};

			// The binding reads Encoding through DataContext = this. Nothing here raises a change
			// notice for it, so it is not refreshed when the encoding changes.
			encondingTextBlock.SetBinding(TextBlock.TextProperty, new Binding("Encoding"));

			Items.Add(textBlock);
			Items.Add(encondingTextBlock);

			Editor.TextArea.Caret.PositionChanged += OnCaretPositionChanged;
		}

		public string Encoding
		{
			get
			{
				var encoding = Editor.GetService<System.Text.Encoding>();
				return encoding == null ? null : encoding.EncodingName;
			}
		}

		#region Implementation of IDisposable
		public void Dispose()
		{
			// Dispose unsubscribes here so that the editor's caret no longer keeps this status bar
			// alive.
			Editor.TextArea.Caret.PositionChanged -= OnCaretPositionChanged;
			Editor = null;
		}
		#endregion

		public LandaliaTextEditor Editor { get; private set; }

		private void OnCaretPositionChanged(object sender, EventArgs eventArgs)
		{
			textBlock.Text = string.Format("Line {0}, Column {1}, Offset {2}", Editor.TextArea.Caret.Line,
								Editor.TextArea.Caret.Column, Editor.TextArea.Caret.Offset);
		}
	}
}
