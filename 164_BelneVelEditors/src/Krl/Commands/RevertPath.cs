/*
 * Defines the Ctrl+Shift+R revert-path routed command for KRL editors. Availability needs a
 * KrlEditor with an environment and a model manager. Execution instead needs an
 * IRefactoringManager service on the text area, from which it creates an IReversePathRefactoring
 * and runs it against the manager's current KRL context.
 */
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;
using BelneVel.Editors.Properties;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Krl.Commands
{
	using Resources = BelneVel.Editors.Properties.Resources;
	public static class RevertPath
	{
		private static readonly RoutedUICommand RevertPathCommand = new RoutedUICommand(Resources.RevertPath, "RevertPath", typeof(LandaliaTextEditor), new InputGestureCollection { new KeyGesture(Key.R, ModifierKeys.Control | ModifierKeys.Shift) });

		public static RoutedCommand Command => RevertPathCommand;

		public static void CanRevertPath(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanRevertPath(sender);
		}

		/// <summary>
		/// Uses the same availability rule as go-to-definition: the editor environment and the
		/// model manager must both exist, and an unrecognized sender gives false.
		/// </summary>
		public static bool CanRevertPath(object sender)
		{
			TextArea textArea = GetTextArea(sender);
			if (textArea != null && textArea.GetService(typeof(TextEditor)) is KrlEditor krlEditor && krlEditor.EditorEnvironment != null && textArea.GetService(typeof(IKrlModelManager)) != null)
			{
				return true;
			}
			return false;
		}

		public static void RevertPathExecute(object sender, ExecutedRoutedEventArgs e)
		{
			TextArea textArea = GetTextArea(sender);
			// Without a refactoring manager service the command does nothing, even when
			// CanRevertPath returned true.
			if (textArea != null && textArea.GetService(typeof(IRefactoringManager)) is IRefactoringManager refactoringManager)
			{
				refactoringManager.CreateRefactoring<IReversePathRefactoring, IKrlContext>().Execute(refactoringManager.CurrentContext<IKrlContext>());
			}
		}

		/// <summary>
		/// Accepts a TextArea, a TextEditor, or a TextView whose services contain a TextEditor;
		/// anything else gives null.
		/// </summary>
		private static TextArea GetTextArea(object sender)
		{
			if (sender is TextArea result)
			{
				return result;
			}
			if (sender is TextEditor textEditor)
			{
				return textEditor.TextArea;
			}
			if (sender is TextView textView && textView.Services.GetService(typeof(TextEditor)) is TextEditor textEditor2)
			{
				return textEditor2.TextArea;
			}
			return null;
		}
	}
}
