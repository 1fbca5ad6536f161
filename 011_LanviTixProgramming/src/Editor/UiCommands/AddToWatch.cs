using System.IO;
using System.Windows.Input;
using Caliburn.Micro;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.EditorsAdapter.Common.Debugging;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.UiCommands
{
    /// <summary>
    /// Provides the <see cref="RoutedUICommand"/> to add a selected or caret near variable/identifier to the variable watch in the UI.
    /// </summary>
    public static class AddToWatch
    {
        /// <summary>
        /// Bound to Shift+F9 and owned by LandaliaTextEditor.
        /// </summary>
        public static RoutedUICommand Command { get; } = new RoutedUICommand(
            Resources.AddToWatch,
            nameof(AddToWatch),
            typeof(LandaliaTextEditor),
            new InputGestureCollection { new KeyGesture(Key.F9, ModifierKeys.Shift) });

        public static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute(sender);
        }

        public static void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Execute relies on CanExecute having checked that the sender resolves to a KrlEditor.
            var editor = (KrlEditor)GetTextEditor(sender);

            // Since we could be called from the context action menu of the editor we need to close it earlier than normally, because this window belongs to the menu itself.
            editor.CloseToolTips();

            var watch = GetRobotDebugScope(editor)?.VariableMonitoring;

            // A multi-line selection cannot be one variable name, so the identifier at the caret
            // is used instead.
            if (!editor.TextArea.Selection.IsEmpty && !editor.TextArea.Selection.IsMultiline)
            {
                // HotKey was used with a single line selection, just add the selection content and highlight it.
                HighlightVariable(watch?.AddVariable(editor.SelectedText, Path.GetFileNameWithoutExtension(editor.FilePath)), editor);
            }
            else
            {
                // Otherwise retrieve the identifier at the caret location and highlight it.
                if (DataIdentifierLogic.TryGetIdentifier(GetKrlFile(editor), editor.TextArea.Caret.Line, editor.TextArea.Caret.Column, out var detectedIdentifier))
                {
                    // The module name is taken from the file where the identifier is declared,
                    // which may differ from the open file.
                    HighlightVariable(watch?.AddVariable(detectedIdentifier.Name, Path.GetFileNameWithoutExtension(detectedIdentifier.Path)), editor);
                }
            }
        }

        /// <summary>
        /// AddVariable may return null, and then nothing is highlighted.
        /// </summary>
        private static void HighlightVariable(IVariableReference variable, KrlEditor krlEditor)
        {
            if (variable == null) return;
            var eventAggregator = (IEventAggregator)krlEditor.TextArea.GetService(typeof(IEventAggregator));
            eventAggregator?.Publish(new RequestHighlightMessage<IVariableReference>(variable));
        }

        private static bool CanExecute(object sender)
        {
            if (!(GetTextEditor(sender) is KrlEditor editor)) return false;
            if (!(GetKrlFile(editor) is IKrlFile file)) return false;
            if (GetRobotDebugScope(editor) == null) return false;

            // Requires a KRL editor with a loaded module, a debug scope for its robot, and an
            // identifier at the caret.
            return DataIdentifierLogic.HasIdentifier(file, editor.TextArea.Caret.Line, editor.TextArea.Caret.Column);
        }

        private static TextEditor GetTextEditor(object sender)
        {
            // The command can be routed from the text area, the editor or the text view, so each
            // is mapped back to its TextEditor.
            if (sender is TextArea textArea) return textArea.GetService(typeof(TextEditor)) as TextEditor;
            if (sender is TextEditor textEditor) return textEditor;
            if (sender is TextView textView) return textView.Services.GetService(typeof(TextEditor)) as TextEditor;
            return null;
        }

        private static IKrlFile GetKrlFile(KrlEditor editor)
        {
            var module = editor?.KrlModelManager.GetModule(editor.FilePath);
            // A .dat path resolves to the module's data file; every other path resolves to its
            // source file.
            return module == null ? null : editor.FilePath.IsDatFile() ? module.DatFile : module.SourceFile;
        }

        private static IRobotDebugScope GetRobotDebugScope(KrlEditor editor)
        {
            // The robot component comes from the editor's services; with no robot there is no
            // debug scope.
            if (!(editor?.TextArea?.GetService(typeof(ISimComponent)) is ISimComponent robot)) return null;
            return (editor.TextArea.GetService(typeof(IDebugManager)) as IDebugManager)?.GetRobotDebugScope(robot);
        }
    }
}
