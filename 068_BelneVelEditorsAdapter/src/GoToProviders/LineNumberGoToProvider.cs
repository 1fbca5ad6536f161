using System.Collections.Generic;
using System.Windows;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Editors.Common;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    /// <summary>
    /// Provides the line number to the GoToOverlay
    /// </summary>
    public class LineNumberGoToProvider : IGotoProvider
    {
        private readonly IUIFramework2 uiFramework;

        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineNumberGoToProvider"/> class.
        /// </summary>
        /// <param name="uiFramework">The UI framework.</param>
        public LineNumberGoToProvider(IUIFramework2 uiFramework)
        {
            this.uiFramework = uiFramework;
        }

        /// <summary>
        /// Gets the gotoprovider name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return name ?? (name = GetType().Name); }
        }

        /// <summary>
        /// Determines whether this instance can provide line numbers.
        /// </summary>
        /// <returns></returns>
        public bool CanProvide()
        {
            IEditorFrame2 editorFrame = uiFramework.CurrentEditor;
            if (editorFrame == null)
            {
                return false;
            }

            // Only DocumentBase documents are edited in a text editor that can take a line jump.
            if (!(editorFrame.Document is DocumentBase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Jumps to the selected line if jumpTarget is instance of LineNumberGotoTarget
        /// and if linenumber is valid, otherwise nothing happens.
        /// </summary>
        /// <param name="jumpTarget">The jump target.</param>
        public void Jump(IGotoTarget jumpTarget)
        {
            LineNumberGotoTarget target = jumpTarget as LineNumberGotoTarget;
            int number;
            // Text that is not a whole number is ignored silently, with no jump.
            if (target != null && int.TryParse(target.LineNumber, out number))
            {
                GoToLineNumber(number);
            }
        }

        /// <summary>
        /// Provides exactly one LineNumberGotoTarget.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IGotoTarget> Provide()
        {
            // One dynamic target whose line number follows the typed query.
            yield return new LineNumberGotoTarget();
        }

        private LandaliaTextEditor GetCurrentTextEditor()
        {
            IEditorFrame2 frame = uiFramework.CurrentEditor;
            if (frame == null)
            {
                return null;
            }

            EditorControlImplementation editorControlImplementation
                = frame.Control as EditorControlImplementation;

            // Null when the frame's control is not an EditorControlImplementation, for example a
            // non-text view.
            return editorControlImplementation == null
                ? null
                : editorControlImplementation.Editor;
        }

        private void GoToLineNumber(int number)
        {
            LandaliaTextEditor editor = GetCurrentTextEditor();
            if (editor == null)
            {
                return;
            }

            // what if user wants to go to Line 250 but file has only 100 lines,
            // then it goes to last line
            int goToLine = number > editor.LineCount ? editor.LineCount : number;
            editor.ScrollTo(goToLine, 0);
            editor.TextArea.Caret.Line = goToLine;
            // Focus goes back to the editor so typing continues at the new caret.
            editor.Focus();
        }
    }
}
