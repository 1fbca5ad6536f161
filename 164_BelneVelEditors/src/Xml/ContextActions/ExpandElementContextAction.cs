/*
 * Rewrites a self-closing tag at the caret into a start and end tag pair, puts the caret between
 * them, and lets Enter or Escape end the edit through a stacked input handler.
 */
using System;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Xml;

using BelneVel.Editors.Common.ContextActions;


namespace BelneVel.Editors.Xml.ContextActions {
    public class ExpandElementContextAction : ContextActionBase {

        public override string Id {
            get { return "ExpandElement"; }
        }

        public override string Title {
            get { return "Expand tag"; }
        }

        public bool CanExecute(EditorContext c) {
            if (c.GetCached<XmlCotextInfo>().CollapsedTag == null) {
                return false;
            }
            return true;
        }

        public override void Execute(EditorContext context) {
            XmlCotextInfo cInfo = context.GetCached<XmlCotextInfo>();

            // Replaces the trailing "/>" with "></name>"; for "<a/>" at offset 0, EndOffset is 4,
            // so offsets 2 and 3 become "></a>", giving "<a></a>".
            context.Editor.Document.Replace(cInfo.CollapsedTag.EndOffset - 2, 2, "></" + cInfo.CollapsedTag.Name + ">");
            // Using the offset from before the edit, 4 - 1 = 3 places the caret just after "<a>".
            context.Editor.CaretOffset = cInfo.CollapsedTag.EndOffset - 1;

            context.Editor.TextArea.PushStackedInputHandler(new RenamingInputHandler(context.Editor.TextArea));
        }
    }
}
