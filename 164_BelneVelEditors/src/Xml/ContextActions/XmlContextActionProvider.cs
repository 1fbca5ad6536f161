/*
 * Decides which XML context actions to offer at the caret and holds the per-context cache they
 * consult. The provider keeps one lazily created instance of each action and calls each one's
 * CanExecute, which reads XmlCotextInfo from the EditorContext cache. XmlCotextInfo takes the XML
 * editor's last parsed document in Initialize and then answers caret-based questions from it,
 * storing each found result so later reads reuse it.
 */
using System.Collections.Generic;
using System.Linq;

using ICSharpCode.AvalonEdit.Xml;

using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;


namespace BelneVel.Editors.Xml.ContextActions {


    public class XmlContextActionProvider : IContextActionsProvider {

        #region Fields

        /// <summary>
        /// Backing fields stay null until the matching property is first read; each property then
        /// creates and keeps one instance.
        /// </summary>
        private CollapseEmptyElementContextAction collapseEmptyElementContextAction;
        private ExpandElementContextAction expandElementContextAction;
        private RenameElementContextAction renameElementContextAction;

        #endregion

        #region Action Definitions

        public CollapseEmptyElementContextAction CollapseEmptyElementContextAction {
            get { return collapseEmptyElementContextAction ?? (collapseEmptyElementContextAction = new CollapseEmptyElementContextAction()); }
        }

        public ExpandElementContextAction ExpandElementContextAction {
            get { return expandElementContextAction ?? (expandElementContextAction = new ExpandElementContextAction()); }
        }

        public RenameElementContextAction RenameElementContextAction {
            get { return renameElementContextAction ?? (renameElementContextAction = new RenameElementContextAction()); }
        }

        #endregion


        /// <summary>
        /// Iterator: nothing runs until enumeration, and the collapse action is yielded before the
        /// expand action when both apply.
        /// </summary>
        public IEnumerable<IContextAction> GetAvailableActions(EditorContext context) {
            if (context.Editor.IsReadOnly) {
                yield break;
                // Do not return context actions if the editor is set to readonly 
            }

            // XmlCotextInfo.Initialize throws InvalidOperationException for any other editor type.
            if (!(context.Editor is XmlEditor)) {
                yield break;
            }

            if (CollapseEmptyElementContextAction.CanExecute(context)) {
                yield return CollapseEmptyElementContextAction;
            }

            if (ExpandElementContextAction.CanExecute(context)) {
                yield return ExpandElementContextAction;
            }
        }
    }


    /// <summary>
    /// A class which holds all relevant infos for the folding context actions above
    /// It caches informamations for the context for a better performance
    /// </summary>
    internal class XmlCotextInfo : IContextActionCache {

        /// <summary>
        /// Backing field for ExpandedAndEmptyElement; collapsedElement below backs CollapsedTag.
        /// </summary>
        private AXmlElement collapsedAndEmptyElement;
        private AXmlTag collapsedElement;
        private EditorContext context;
        private AXmlDocument document;
        private AXmlElement expandedElement;

        /// <summary>
        /// Only a non-null result is stored, so a miss is looked up again on the next read;
        /// Initialize must already have set context and document.
        /// </summary>
        public AXmlTag CollapsedTag {
            get {
                if (collapsedElement == null) {
                    var tagAtCaret = Document.GetChildAtOffset(context.CaretOffset) as AXmlTag;
                    // A tag that is neither a start nor an end tag yet counts as start-or-empty is
                    // a self-closing tag such as "<a/>".
                    if (tagAtCaret != null && !tagAtCaret.IsStartTag && !tagAtCaret.IsEndTag && tagAtCaret.IsStartOrEmptyTag) {
                        collapsedElement = tagAtCaret;
                    }
                }

                return collapsedElement;
            }
        }

        public AXmlDocument Document {
            get { return document; }
        }

        /// <summary>
        /// Finds the element around the caret's tag when it has an end tag and holds nothing but
        /// whitespace text; null results are not cached and are recomputed on each read.
        /// </summary>
        public AXmlElement ExpandedAndEmptyElement {
            get {
                // Case A
                if (collapsedAndEmptyElement == null) {
                    var tagAtCaret = Document.GetChildAtOffset(context.CaretOffset) as AXmlTag;
                    if (tagAtCaret != null) {
                        // The found Xml tag is an empty tag or has children -> can't be a candidate for case A
                        if (tagAtCaret.IsEmptyTag || tagAtCaret.Elements.Any()) {
                            return null;
                        }

                        // The tag's first ancestor must be an element; otherwise the result stays
                        // null.
                        var element = tagAtCaret.GetAncestors().FirstOrDefault() as AXmlElement;
                        if (element != null) {
                            // No end tag -> can't be a candidate for case A
                            if (!element.HasEndTag) {
                                return null;
                            }

                            // Every child counts, tags included: "<a>  </a>" has a start tag, a
                            // whitespace text and an end tag, three children, while any fourth
                            // child makes count 4 and rejects the element.
                            int count = 0;
                            foreach (AXmlObject child in element.Children) {
                                var text = child as AXmlText;
                                if (text != null && !IsWhitespace(text.Value)) {
                                    return null;
                                }
                                count++;

                                if (count > 3) {
                                    return null;
                                }
                            }

                            collapsedAndEmptyElement = element;
                        }
                    }
                }

                return collapsedAndEmptyElement;
            }
        }

        /// <summary>
        /// Same search as ExpandedAndEmptyElement without the empty and whitespace checks: any
        /// enclosing element with an end tag qualifies.
        /// </summary>
        public AXmlElement ExpandedElement {
            get {
                // Case A
                if (expandedElement == null) {
                    var tagAtCaret = Document.GetChildAtOffset(context.CaretOffset) as AXmlTag;
                    if (tagAtCaret != null) {
                        var element = tagAtCaret.GetAncestors().FirstOrDefault() as AXmlElement;
                        if (element != null) {
                            // No end tag -> can't be a candidate for case A
                            if (!element.HasEndTag) {
                                return null;
                            }

                            expandedElement = element;
                        }
                    }
                }

                return expandedElement;
            }
        }

        /// <summary>
        /// Must run before any property is read, since every lookup uses the context and document
        /// set here.
        /// </summary>
        public void Initialize(EditorContext c) {
            context = c;
            var xmlEditor = context.Editor as XmlEditor;
            if (xmlEditor == null) {
                throw new System.InvalidOperationException("Editor has to be an XmlEditor");
            }

            // The parser's last document is read under its read lock; only the reference is taken,
            // and later lookups walk it without the lock.
            xmlEditor.Parser.Lock.EnterReadLock();
            try {
                document = xmlEditor.Parser.LastDocument;
            } finally {
                xmlEditor.Parser.Lock.ExitReadLock();
            }
        }

        /// <summary>
        /// An empty string counts as whitespace, since no character fails the check.
        /// </summary>
        private bool IsWhitespace(string value) {
            foreach (char c in value) {
                if (!DocumentUtilitites.IsWhitespaceOrNewline(c)) {
                    return false;
                }
            }
            return true;
        }
    }
}
