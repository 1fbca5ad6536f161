/*
 * Starts a linked edit: one segment is edited in the editor while bound segments are kept in step
 * with it. A MultiSegmentInputHandler does the work; this class pushes it onto the text area,
 * registers it as a text view service, and turns its detach into a ChangeCompleted event. Begin
 * starts the edit. End, or the handler closing itself through Return, Escape or Ctrl+Z/Y, ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common
{
    public class MultiSegmentChange
    {
        private readonly MultiSegmentInputHandler inputHandler;

        /// <summary>
        /// The handler is pushed last, after the service and the HandlerDetached subscription are
        /// in place, so input reaches it only once it is reachable and its end will be reported.
        /// </summary>
        protected MultiSegmentChange(TextEditor textEditor, ISegment editSegment, IEnumerable<ISegment> boundSegments)
        {
            Editor = textEditor;
            inputHandler = new MultiSegmentInputHandler(textEditor, editSegment, boundSegments);
            Editor.TextArea.TextView.Services.AddService(typeof (MultiSegmentInputHandler), inputHandler);
            inputHandler.HandlerDetached += OnHandlerDetached;
            textEditor.TextArea.PushStackedInputHandler(inputHandler);
        }

        public event EventHandler ChangeCompleted;

        public TextEditor Editor { get; }

        public static MultiSegmentChange Begin(TextEditor textEditor, ISegment editSegment,
            IEnumerable<ISegment> boundSegments)
        {
            return new MultiSegmentChange(textEditor, editSegment, boundSegments);
        }

        /// <summary>
        /// Popping the handler detaches it, which raises HandlerDetached and so ChangeCompleted.
        /// </summary>
        public void End()
        {
            Editor.TextArea.PopStackedInputHandler(inputHandler);
        }

        /// <summary>
        /// Adds characters whose keys the handler will swallow for the rest of this edit.
        /// </summary>
        public void Ignore(IEnumerable<char> charsToIgnore)
        {
            inputHandler.Ignore(charsToIgnore.ToArray());
        }

        private void OnHandlerDetached(object sender, EventArgs e)
        {
            RaiseChangeCompleted();
        }

        private void RaiseChangeCompleted()
        {
            ChangeCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
