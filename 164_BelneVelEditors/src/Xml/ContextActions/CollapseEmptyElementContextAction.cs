/*
 * Turns an element whose start and end tags enclose only whitespace into one self-closing tag,
 * taking the element from the cached XmlCotextInfo.
 */
using System.Linq;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Xml;

using BelneVel.Editors.Common.ContextActions;


namespace BelneVel.Editors.Xml.ContextActions {
    public class CollapseEmptyElementContextAction : ContextActionBase {

        public override string Id {
            get { return "CollapseEmptyElement"; }
        }

        public override string Title {
            get { return "Collapse tag"; }
        }

        public bool CanExecute(EditorContext c) {
            return c.GetCached<XmlCotextInfo>().ExpandedAndEmptyElement != null;
        }

        public override void Execute(EditorContext context)
        {
            XmlCotextInfo cInfo = context.GetCached<XmlCotextInfo>();
            // start lands on the '>' of the first child, the start tag, and the span reaches the
            // end of the last child; for "<a>  </a>" at offset 0, start is 2 and length is 9 - 2 =
            // 7, giving "<a/>".
            int start = cInfo.ExpandedAndEmptyElement.Children.ElementAt(0).EndOffset - 1;
            int length = cInfo.ExpandedAndEmptyElement.Children.Last().EndOffset - start;
            context.Editor.Document.Replace(start, length, "/>");
        }
    }
}
