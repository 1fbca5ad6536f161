/*
 * Handles the Paste command. OnCanExecute enables it when the caret position accepts inserts and
 * the clipboard holds text, and OnExecute reads the clipboard through ClipboardManager and calls
 * Paste. Paste sends the text to the editor's IExtendTextCopyAndPaste handler when a refactoring
 * manager is present, the clipboard carries ILandaliaClipboardData and no whole-line or
 * rectangular marker is set; otherwise LandaliaTextEditor.PasteText inserts it with those markers.
 * Transform runs the motion paste refactoring for MotionClipoardData.
 */
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Clipboard;
using BelneVel.Editors.Clipboard.Data;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Commands
{
    internal class PasteCommandBinding : CommandBinding
    {
        private ITraceLogger traceLogger;

        public PasteCommandBinding() : base(ApplicationCommands.Paste)
        {
            Executed += OnExecute;
            CanExecute += OnCanExecute;
        }

        public ITraceLogger TraceLogger => traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType()));

        internal void OnCanExecute(
            object sender,
            CanExecuteRoutedEventArgs args)
        {
            TextArea textArea = sender as TextArea;

            if (textArea != null && textArea.Document != null)
            {
                args.CanExecute = textArea.ReadOnlySectionProvider.CanInsert(textArea.Caret.Offset) &&
                                  System.Windows.Clipboard.ContainsText();
                args.Handled = true;
            }

            // Reads CanExecute whatever set it, so the debug line also appears if another handler
            // enabled the command for a sender that is not a text area.
            if (args.CanExecute)
            {
                TraceLogger.Debug("Paste command can be executed by {0}.", GetType().FullName);
            }
        }

        internal void OnExecute(
            object sender,
            ExecutedRoutedEventArgs args)
        {
            TextArea textArea = sender as TextArea;
            LandaliaTextEditor textEditor = textArea?.GetService(typeof(TextEditor)) as LandaliaTextEditor;

            // Read before the null checks, so the clipboard is opened, with its retries, even when
            // the sender is not a usable editor.
            IDataObject data = ClipboardManager.GetClipboardDataObject();

            if (textArea?.Document == null || data == null || textEditor == null)
            {
                return;
            }

            IClipboardProvider clipboardProvider = textEditor.EditorEnvironment as IClipboardProvider;
            if (clipboardProvider?.ClipboardManager == null)
            {
                return;
            }


            // Each ClipboardManager.Get(format) call reads the clipboard again, so the text and
            // the Landalia check come from separate reads after the one above.
            string text = clipboardProvider.ClipboardManager.Get(DataFormats.UnicodeText) as string;
            // True only when the Serializable format holds ILandaliaClipboardData, such as
            // MotionClipoardData.
            bool isLandaliaData =
                clipboardProvider.ClipboardManager.Get(DataFormats.Serializable) is ILandaliaClipboardData;
            Paste(text, data, textArea, isLandaliaData);
            // Marked handled even when the text turns out empty and nothing is pasted.
            args.Handled = true;
        }

        private static void Paste(string text, IDataObject data, TextArea textArea, bool isLandaliaData)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // MSDEVLineSelect is written by CopyCommandBinding for whole-line copies, and
                // AvalonEditRectangularSelection marks rectangular copies.
                bool fullLineSelected = data.GetDataPresent("MSDEVLineSelect");
                bool fullRectSelected = data.GetDataPresent("AvalonEditRectangularSelection");

                IExtendTextCopyAndPaste copyAndPasteHandler = textArea.GetService(typeof(TextEditor)) as IExtendTextCopyAndPaste;
                // All five conditions must hold for the handler path; any whole-line or
                // rectangular copy takes the PasteText path even for Landalia data.
                if (textArea.GetService(typeof(IRefactoringManager)) != null && isLandaliaData && copyAndPasteHandler != null && !fullLineSelected && !fullRectSelected)
                {
                    copyAndPasteHandler.TextPaste(text);
                }
                else
                {
                    LandaliaTextEditor.PasteText(textArea, text, fullLineSelected, fullRectSelected);
                }
            }
        }

        internal string Transform([NotNull] string text, [NotNull] MotionClipoardData data,
                                  [NotNull] IKrlModule krlModule,
                                  [NotNull] LandaliaTextEditor textEditor)
        {
            IRefactoringManager manager = textEditor.GetService<IRefactoringManager>();
            IKrlContext context = manager.CurrentContext<IKrlContext>();

            IMotionPasteRefactoring refactoring = manager.CreateRefactoring<IMotionPasteRefactoring, IKrlContext>();

            RefactoringParameters parameters = new RefactoringParameters();
            parameters.AddParameter("OnDemand", true);
            parameters.AddParameter("FilePath", data.FilePath);
            parameters.AddParameter("PasteData", data);


            // Nothing runs when no refactoring could be created or it refuses the current context,
            // and in every case the input text is returned unchanged.
            if (refactoring != null && refactoring.CanExecute(context))
            {
                refactoring.Execute(context, parameters);
            }

            return text;
        }
    }
}
