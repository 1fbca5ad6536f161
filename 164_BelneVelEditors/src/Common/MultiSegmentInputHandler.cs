/*
 * Keeps one active text segment mirrored into bound segments while the user types. It sets up
 * anchors around the active segment, a background renderer and an undo group. On every document
 * change it copies the active text into each bound segment. Keys can be swallowed, Escape or
 * Ctrl+Z/Y restores the original text, and Return keeps the result. Detach tears everything down
 * and raises HandlerDetached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

// ReSharper disable InconsistentNaming

namespace BelneVel.Editors.Common
{
    public sealed class MultiSegmentInputHandler : TextAreaStackedInputHandler, IWeakEventListener
    {
        internal static readonly char[] ForbiddenKrlCharacters = new[]
        {
            ' ', '\t', ',', ';', ':', '.', '-', 'ß', 'ö', 'ä', 'ü', 'Ö', 'Ä', 'Ü', '\'', '#',
   '?', '!', '?', '"', '§', '%', '&', '/', '=', '+', '*', '°', '{', '}', '(', ')',
   '[', ']',
        };
        /// <summary>
        /// End of the active segment; AfterInsertion keeps text typed at its right edge inside the
        /// segment.
        /// </summary>
        private readonly ICSharpCode.AvalonEdit.Document.TextAnchor end;
        private readonly MultiSegmentEditingRenderer renderer;
        /// <summary>
        /// Start of the active segment; BeforeInsertion keeps text typed at its left edge inside
        /// the segment.
        /// </summary>
        private readonly ICSharpCode.AvalonEdit.Document.TextAnchor start;

        /// <summary>
        /// Converts plain segments to anchor segments first, so bound ranges follow edits made
        /// elsewhere in the document.
        /// </summary>
        public MultiSegmentInputHandler(TextEditor editor, ISegment editSegment, IEnumerable<ISegment> boundSegments)
            : this(editor, editSegment,
                boundSegments.Select(s => CreateAnchorSegment(editor.Document, s)).ToList())
        {
        }

        /// <summary>
        /// Characters whose keys are swallowed; filled through Ignore.
        /// </summary>
        private readonly HashSet<char> charsToIgnore = new HashSet<char>();

        public MultiSegmentInputHandler(TextEditor editor, ISegment editSegment, IEnumerable<AnchorSegment> boundSegments)
            : base(editor.TextArea)
        {
            Editor = editor;
            BoundSegments = new List<AnchorSegment>();
            // A bound segment whose offset equals the active segment's offset is skipped, so the
            // active text is never mirrored onto itself.
            foreach (AnchorSegment enclousing in boundSegments)
            {
                if (!editSegment.Offset.Equals(enclousing.Offset))
                {
                    BoundSegments.Add(enclousing);
                }
            }
            OriginalText = Text = editor.Document.GetText(editSegment);
            start = editor.Document.CreateAnchor(editSegment.Offset);
            start.MovementType = AnchorMovementType.BeforeInsertion;
            end = editor.Document.CreateAnchor(editSegment.EndOffset);
            end.MovementType = AnchorMovementType.AfterInsertion;
            start.Deleted += OnAnchorDeleted;
            end.Deleted += OnAnchorDeleted;
            editor.Select(editSegment.Offset, editSegment.Length);
            editor.CaretOffset = editSegment.Offset;
            TextDocumentWeakEventManager.TextChanged.AddListener(editor.Document, this);
            renderer = new MultiSegmentEditingRenderer(start, end, BoundSegments);
            TextArea.TextView.BackgroundRenderers.Add(renderer);
            // All mirrored replacements during the edit fall into this one undo group, which
            // Detach closes.
            editor.Document.UndoStack.StartUndoGroup("MultiSegmentEdit");
        }

        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }

        public event EventHandler HandlerDetached;

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof (TextDocumentWeakEventManager.TextChanged))
            {
                string text = GetText();
                // Replacing bound segments raises TextChanged again, but Text already matches
                // then, so this check ends the recursion.
                if (Text != text)
                {
                    Text = text;
                    foreach (AnchorSegment segment in BoundSegments)
                    {
                        Editor.Document.Replace(segment, text);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Gibt eine Liste an Segmenten an.
        /// </summary>
        public IList<AnchorSegment> BoundSegments { get; }

        /// <summary>
        ///     Gibt den verknüpften Editor an.
        /// </summary>
        public TextEditor Editor { get; }

        /// <summary>
        ///     Gibt den unveränderten Inhalt des editierbaren Segments an.
        /// </summary>
        public string OriginalText { get; }

        /// <summary>
        /// The last active text that was mirrored into the bound segments.
        /// </summary>
        public string Text { get; set; }

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        [DllImport("user32.dll")]
        public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState,
            [Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff, int cchBuff, uint wFlags);

        /// <summary>
        /// Converts a WPF key to the character it would type under the current keyboard state and
        /// layout. A space is returned when no character results (result 0 or -1); with several
        /// characters only the first is kept.
        /// </summary>
        public static char GetCharFromKey(Key key)
        {
            char ch = ' ';

            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            byte[] keyboardState = new byte[256];
            GetKeyboardState(keyboardState);

            uint scanCode = MapVirtualKey((uint) virtualKey, MapType.MAPVK_VK_TO_VSC);
            StringBuilder stringBuilder = new StringBuilder(2);

            int result = ToUnicode((uint) virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
            switch (result)
            {
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                {
                    ch = stringBuilder[0];
                    break;
                }
                default:
                {
                    ch = stringBuilder[0];
                    break;
                }
            }
            return ch;
        }

        /// <summary>
        /// The finally block makes HandlerDetached fire even if a cleanup step throws, so
        /// MultiSegmentChange always reports completion.
        /// </summary>
        public override void Detach()
        {
            try
            {
                TextDocumentWeakEventManager.TextChanged.RemoveListener(Editor.Document, this);
                Editor.TextArea.TextView.Services.RemoveService(typeof (MultiSegmentInputHandler));
                TextArea.TextView.BackgroundRenderers.Remove(renderer);
                Editor.Document.UndoStack.EndUndoGroup();
                base.Detach();
            }
            finally
            {
                RaiseHandlerDetached();
            }
        }

        /// <summary>
        /// Gibt Characters an, die vom Editieren ausgeschlossen sind.
        /// </summary>
        /// <param name="chars">Die zu ignorierenden Zeichen.</param>
        public void Ignore(params char[] chars)
        {
            if (chars == null)
            {
                return;
            }
            foreach (char ch in chars)
            {
                charsToIgnore.Add(ch);
            }
        }

        public override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Ctrl+Z or Ctrl+Y cancels the whole edit instead of undoing single steps inside the
            // open undo group.
            if ((e.Key == Key.Z || e.Key == Key.Y) && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                e.Handled = true;
                CancelEdit();
                return;
            }
            base.OnPreviewKeyDown(e);

            // Ignored keys are marked handled after the base handler has seen them.
            if (ShouldBeIgnored(e))
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                CancelEdit();
            }
            else if (e.Key == Key.Return)
            {
                e.Handled = true;
                // Return keeps the current text and ends the edit.
                TextArea.PopStackedInputHandler(this);
            }
        }

        private static AnchorSegment CreateAnchorSegment(TextDocument document, ISegment segment)
        {
            TextAnchor start = document.CreateAnchor(segment.Offset);
            // SurviveDeletion keeps bound anchors alive when Replace overwrites a segment's whole
            // text while mirroring.
            start.SurviveDeletion = true;
            start.MovementType = AnchorMovementType.BeforeInsertion;
            TextAnchor end = document.CreateAnchor(segment.EndOffset);
            end.SurviveDeletion = true;
            end.MovementType = AnchorMovementType.AfterInsertion;
            return new AnchorSegment(start, end);
        }

        /// <summary>
        /// Writing the original text over the active range triggers TextChanged, which also resets
        /// every bound segment before the handler is popped.
        /// </summary>
        private void CancelEdit()
        {
            Editor.Document.Replace(start.Offset, end.Offset - start.Offset, OriginalText);
            TextArea.PopStackedInputHandler(this);
        }

        private string GetText()
        {
            // Once either anchor is deleted the active text counts as empty; Math.Max prevents a
            // negative length if end lies before start.
            return start.IsDeleted || end.IsDeleted
                       ? string.Empty
                       : Editor.Document.GetText(start.Offset, Math.Max(0, end.Offset - start.Offset));
        }

        /// <summary>
        /// Losing an anchor means the active range no longer exists, so the edit ends.
        /// </summary>
        private void OnAnchorDeleted(object sender, EventArgs e)
        {
            TextArea.PopStackedInputHandler(this);
        }

        private void RaiseHandlerDetached()
        {
            HandlerDetached?.Invoke(this, EventArgs.Empty);
        }

        private bool ShouldBeIgnored(KeyEventArgs e)
        {
            // Arrow keys are never swallowed, so the caret can still move.
            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Down || e.Key == Key.Up)
            {
                return false;
            }

            char ch = GetCharFromKey(e.Key);
            // Because a space also stands for "no character", a space only matches when the Space
            // key was pressed. For example, Shift alone yields a space, which is then not checked
            // against charsToIgnore.
            return (ch != ' ' || e.Key == Key.Space) && charsToIgnore.Contains(ch);
        }
    }
}
