/*
 * Defines the editor's extra routed commands and the static CanExecute and Executed handlers that
 * command bindings attach to them. Every handler starts from the sender, expects a TextArea, and
 * reaches the LandaliaTextEditor through the text area's TextEditor service, either directly or
 * via TryGet. Commands that change text are refused for read-only editors, in the CanExecute
 * handler, the Executed handler or both, while printing and collapsing stay available. Collapsing
 * adds a CollapsedLinesElementGenerator to the text view, and printing builds a FlowDocument and
 * sends it through a PrintDialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Folding;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Printing;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Common.Commands
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Editor routed commands with their default key gestures, owned by LandaliaTextEditor. The
    /// static handlers below are meant to be wired into command bindings.
    /// </summary>
    public static class EditorCommands
    {
        /// <summary>
        /// Each command pairs a display text, a name, LandaliaTextEditor as owning type and one
        /// default key gesture; InlineSearchField uses literal strings instead of resources, and
        /// PasteReversedField and PrintField use their resource text for both text and name.
        /// </summary>
        private static readonly RoutedUICommand CollapseField = new RoutedUICommand(Resources.CollapseSelection,
            "Collapse",
            typeof(LandaliaTextEditor),
            new InputGestureCollection
            {
                new KeyGesture(Key.OemMinus, ModifierKeys.Control | ModifierKeys.Shift)
            });

        private static readonly RoutedUICommand FormatField = new RoutedUICommand(Resources.Format,
            "Format",
            typeof(LandaliaTextEditor),
            new InputGestureCollection
            {
                new KeyGesture(Key.F, ModifierKeys.Control | ModifierKeys.Shift)
            });

        private static readonly RoutedUICommand InlineSearchField = new RoutedUICommand("InlineSearch",
            "Inline search",
            typeof(LandaliaTextEditor),
            new InputGestureCollection
            {
                new KeyGesture(Key.I, ModifierKeys.Control | ModifierKeys.Shift)
            });

        private static readonly RoutedUICommand MoveSelectionDownField = new RoutedUICommand(Resources.MoveSelectionDown,
            "MoveSelectionDown",
            typeof(LandaliaTextEditor),
            new InputGestureCollection
            {
                new KeyGesture(Key.Down, ModifierKeys.Alt)
            });

        private static readonly RoutedUICommand MoveSelectionUpField = new RoutedUICommand(Resources.MoveSelectionUp,
            "MoveSelectionUp",
            typeof(LandaliaTextEditor),
            new InputGestureCollection
            {
                new KeyGesture(Key.Up, ModifierKeys.Alt)
            });

        private static readonly RoutedUICommand PasteReversedField =
            new RoutedUICommand(Resources.PasteReversed, Resources.PasteReversed,
                typeof(LandaliaTextEditor),
                new InputGestureCollection
                {
                    new KeyGesture(Key.V, ModifierKeys.Alt | ModifierKeys.Control)
                });

        private static readonly RoutedUICommand PrintField = new RoutedUICommand(Resources.Print, Resources.Print,
            typeof(LandaliaTextEditor),
            new InputGestureCollection
            {
                new KeyGesture(Key.P, ModifierKeys.Control | ModifierKeys.Shift)
            });

        /// <summary>
        /// Read-only accessors over the fields above, so every binding shares the same command
        /// instances.
        /// </summary>
        public static RoutedUICommand Collapse => CollapseField;

        public static RoutedUICommand Format => FormatField;

        public static RoutedUICommand InlineSearch => InlineSearchField;

        public static RoutedUICommand MoveSelectionDown => MoveSelectionDownField;

        public static RoutedUICommand MoveSelectionUp => MoveSelectionUpField;

        public static RoutedUICommand PasteReversed => PasteReversedField;

        public static RoutedUICommand Print => PrintField;

        public static void CanDoCollapse(
            object sender,
            CanExecuteRoutedEventArgs e)
        {
            TextArea textArea;
            if (TryGet(sender, out textArea))
            {
                // Without a SmartView service a collapse is always allowed, even with an empty
                // selection.
                SmartView smartView = textArea.GetService(typeof(SmartView)) as SmartView;
                if (smartView == null)
                {
                    e.CanExecute = true;
                    return;
                }

                if (textArea.Selection.IsEmpty)
                {
                    e.CanExecute = false;
                    return;
                }

                // With a SmartView the selection may not begin at or before a folding's start,
                // reach that start and stop before the folding's end. For a folding from 10 to 50,
                // a selection from 5 to 20 disables the command, while 5 to 60 or 20 to 30 leaves
                // it enabled.
                int start = textArea.Selection.SurroundingSegment.Offset;
                int end = start + textArea.Selection.Length;

                // The first folding that matches the rule decides; the remaining foldings are not
                // checked.
                foreach (FoldingSection s in smartView.AllFoldings)
                {
                    if (start <= s.StartOffset && end >= s.StartOffset && s.EndOffset > end)
                    {
                        e.CanExecute = false;
                        return;
                    }
                }

                e.CanExecute = true;
            }
            else
            {
                // Senders that are not text areas disable the command.
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// When no LandaliaTextEditor is found, CanExecute is left untouched.
        /// </summary>
        public static void CanDoFormat([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            TextArea textArea = sender as TextArea;
            if (textArea != null)
            {
                LandaliaTextEditor textEditor = textArea.GetService(typeof(TextEditor)) as LandaliaTextEditor;
                if (textEditor != null)
                {
                    // Handled is not set here, unlike in CanDoPasteReversed.
                    e.CanExecute = !textEditor.IsReadOnly;
                }
            }
        }

        public static void CanDoMoveSelectionDown(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; the Do handlers below skip read-only editors.
            e.CanExecute = true;
        }

        public static void CanDoMoveSelectionUp(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        public static void CanDoPasteReversed(object sender, CanExecuteRoutedEventArgs e)
        {
            TextArea textArea = sender as TextArea;

            if (textArea != null && textArea.Document != null)
            {
                // Same rule as PasteCommandBinding: the caret offset must accept inserts and the
                // system clipboard must hold text.
                e.CanExecute = textArea.ReadOnlySectionProvider.CanInsert(textArea.Caret.Offset) &&
                               System.Windows.Clipboard.ContainsText();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Printing is allowed for any LandaliaTextEditor, read-only ones included.
        /// </summary>
        public static void CanPrint(object sender, CanExecuteRoutedEventArgs e)
        {
            TextArea textArea = sender as TextArea;
            LandaliaTextEditor editor = textArea?.GetService(typeof(TextEditor)) as LandaliaTextEditor;
            if (editor != null)
            {
                // Other senders leave CanExecute unchanged.
                e.CanExecute = true;
            }
        }

        public static void DoCollapse(
            object sender,
            ExecutedRoutedEventArgs e)
        {
            TextArea textArea;
            if (TryGet(sender, out textArea))
            {
                // Nothing is collapsed when the selection has no surrounding segment.
                if (textArea.Selection.SurroundingSegment == null)
                {
                    return;
                }

                // The anchor keeps the collapsed start in place when text before it is edited,
                // while the length stays fixed at the surrounding segment length. Each call adds another
                // generator, and none is removed here.
                var element =
                    new CollapsedLinesElementGenerator(
                        textArea.Document.CreateAnchor(textArea.Selection.SurroundingSegment.Offset),
                        textArea.Selection.SurroundingSegment.Length);

                textArea.TextView.ElementGenerators.Add(element);
            }
        }

        public static void DoMoveSelectionUp([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            LandaliaTextEditor editor;
            // TryGet resolves the editor through the TextEditor service, and read-only editors
            // ignore the move.
            if (TryGet(sender, out editor) && !editor.IsReadOnly)
            {
                editor.MoveSelectionUp();
            }
        }

        public static void DoMoveSelectionDown([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            LandaliaTextEditor editor;
            if (TryGet(sender, out editor) && !editor.IsReadOnly)
            {
                editor.MoveSelectionDown();
            }
        }

        public static void DoFormat([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            TextArea textArea = sender as TextArea;
            if (textArea != null)
            {
                LandaliaTextEditor textEditor = textArea.GetService(typeof(TextEditor)) as LandaliaTextEditor;
                if (textEditor != null && !textEditor.IsReadOnly)
                {
                    // Format runs only on editable LandaliaTextEditor instances, matching
                    // CanDoFormat.
                    textEditor.Format();
                }
            }
        }

        public static void DoPasteReversed([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            TextArea textArea = sender as TextArea;
            if (textArea != null)
            {
                LandaliaTextEditor textEditor = textArea.GetService(typeof(TextEditor)) as LandaliaTextEditor;
                if (textEditor != null && !textEditor.IsReadOnly)
                {
                    // The read-only check is made here because CanDoPasteReversed only looks at
                    // the caret offset and the clipboard.
                    textEditor.PasteReversed();
                }
            }
        }

        public static void DoPrint(object sender, ExecutedRoutedEventArgs e)
        {
            TextArea textArea = sender as TextArea;
            if (textArea != null)
            {
                LandaliaTextEditor textEditor = textArea.GetService(typeof(TextEditor)) as LandaliaTextEditor;
                if (textEditor != null)
                {
                    // The flow document is built before the dialog opens, so it is created even
                    // when the user cancels.
                    FlowDocument printDocument =
                        DocumentPrinter.CreateFlowDocumentForEditor(textEditor);
                    PrintDialog printDlg = new PrintDialog();

                    // ShowDialog returns a nullable bool, and only an explicit true prints.
                    if (printDlg.ShowDialog() == true)
                    {
                        IDocumentPaginatorSource idp = printDocument;
                        DocumentPaginator paginator = idp.DocumentPaginator;
                        // The second argument is a fixed description given to the print job.
                        printDlg.PrintDocument(paginator, "FS NoteMaster Document");
                    }
                }
            }
        }

        /// <summary>
        /// When T is TextArea or derived from it, the text area itself is returned. When T is
        /// TextEditor or derived from it, such as LandaliaTextEditor, the editor service is
        /// returned. Any other sender or T yields false and null.
        /// </summary>
        private static bool TryGet<T>([NotNull] object sender, out T target) where T : class
        {
            TextArea textArea = sender as TextArea;
            if (textArea != null)
            {
                // The TextArea branch is checked first, so when T is TextArea or derives from it
                // the editor service is never queried.
                if (typeof(TextArea).IsAssignableFrom(typeof(T)))
                {
                    target = textArea as T;
                    return true;
                }

                TextEditor editor = textArea.GetService(typeof(TextEditor)) as TextEditor;
                if (editor != null && typeof(TextEditor).IsAssignableFrom(typeof(T)))
                {
                    target = editor as T;
                    return true;
                }
            }

            // default(T) is null because T is constrained to reference types.
            target = default(T);
            return false;
        }
    }
}
