/*
 * An AvalonEdit-based text editor for XML, together with routed commands for it. Every document
 * change is queued and handed to an incremental AXmlParser under its write lock. Both
 * completion-scope lookup and validation reparse this way and store the resulting tree. Validation
 * draws parser syntax errors as red squiggly markers and, only when there are none, passes the
 * text to an external validator obtained through an editor event; its errors arrive either as
 * events or as exceptions. Messages go to the output only while WriteXmlMessages is set. The
 * editor also wraps or unwraps ranges in XML comments, collapses an empty element when "/" is
 * typed before ">", and shows marker messages on mouse hover.
 */
namespace BelneVel.Editors.Xml
{
    using Krl2.Interfaces;
    using Krl2.Contracts;
    using BelneVel.CoreUtil;
    using System.Xml.Linq;
    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Editors.Common;
    using ICSharpCode.AvalonEdit;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Xml;
    using BelneVel.Editors.Xml.SchemaHandling;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using Events;
    using BelneVel.Editors.Properties;
    using BelneVel.Editors.Common.Contracts;

    public class XmlEditor : LandaliaTextEditor
    {
        #region Fields

        /// <summary>
        /// Used under Parser.Lock's write lock in both places that parse.
        /// </summary>
        readonly AXmlParser parser;
        readonly IXmlValidator validator;
        /// <summary>
        /// Last parsed tree, written by GetScope and ValidateInternal; TryDoAutoCollapse reads it
        /// without reparsing, so it reflects the text as of the last parse.
        /// </summary>
        AXmlDocument doc;
        /// <summary>
        /// Filled by OnDocumentChanged and passed to Parser.Parse so the parser can reuse unchanged
        /// parts; cleared in a finally after every parse attempt, whether it succeeded or not.
        /// </summary>
        readonly IList<DocumentChangeEventArgs> changesSinceLastParse = new List<DocumentChangeEventArgs>();
        /// <summary>
        /// The lazy body stops at the first "--&gt;" after each "&lt;!--", so several comments in
        /// one string match separately.
        /// </summary>
        readonly Regex commentRegex = new Regex(@"(?<CommentStart><!--)(?<Comment>(\n|\r|.)*?)(?<CommentEnd>-->)", RegexOptions.Multiline);
        /// <summary>
        /// One tooltip instance, reused for every hover.
        /// </summary>
        readonly ToolTip toolTip = new ToolTip();
        bool enableXmlParsing = true;
        string schemaPath = @"Schemas";

        #endregion

        #region Constructors

        public XmlEditor(string filePath)
            : this(filePath, null)
        {
        }

        public XmlEditor(string filePath, IEditorEnvironment environment)
            : base(filePath, environment)
        {
            // Makes bindings without an explicit source resolve against this editor's own
            // properties.
            DataContext = this;
            MouseHover += TextEditorMouseHover;
            MouseHoverStopped += TextEditorMouseHoverStopped;
            // May be null, in which case validation stops after the parser's syntax check.
            validator = LoadXmlValidator();
            if (validator != null)
            {
                validator.ValidationError += OnValidationError;
            }
            Document.Changed += OnDocumentChanged;
            TextArea.TextEntered += TextAreaOnTextEntered;
            parser = new AXmlParser();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Turning parsing on validates at once; turning it off removes all markers and, if
        /// messages are enabled, clears them. The field changes only after that work.
        /// </summary>
        public bool EnableXmlParsing
        {
            get
            {
                return enableXmlParsing;
            }

            set
            {
                if (value == enableXmlParsing)
                {
                    return;
                }

                if (value)
                {
                    Validate();
                }
                else
                {
                    MarkerService.ClearAllMarkers();
                    if (WriteXmlMessages)
                    {
                        PostClear();
                    }
                }
                enableXmlParsing = value;
            }
        }

        public AXmlParser Parser
        {
            get
            {
                return parser;
            }
        }

        public string SchemaPath
        {
            get { return schemaPath; }
            set { schemaPath = value; }
        }

        /// <summary>
        /// Gates every PostError, PostWarning and PostClear call in this class; markers are drawn
        /// regardless.
        /// </summary>
        public bool WriteXmlMessages
        {
            get;
            set;
        }

        #endregion

        #region Override properties

        protected override bool CanCommentOverride
        {
            get
            {
                return true;
            }
        }

        protected override bool CanFormatOverride
        {
            get
            {
                return true;
            }
        }

        protected override bool CanUncommentOverride
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Re-entrancy guard, set only while the external validator runs, so a Validate call made
        /// during that time returns at once.
        /// </summary>
        bool Validating
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any parse exception gives false, so an empty string or a text with two root elements is
        /// not valid.
        /// </summary>
        public static bool IsValidXml(string text)
        {
            try
            {
                var doc = XDocument.Parse(text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Comments the selection, or the caret's whole line when nothing is selected.
        /// </summary>
        public override void Comment()
        {
            if (!CanComment)
            {
                return;
            }

            if (SelectionLength > 0)
            {
                CommentRange(SelectionStart, SelectionLength);
                return;
            }

            var line = Document.GetLineByOffset(CaretOffset);
            CommentRange(line.Offset, line.Length);
        }

        /// <summary>
        /// Parsing without preserving whitespace and printing with XDocument.ToString re-indents
        /// the tree. ToString leaves out the XML declaration, so it is put back on its own line. If
        /// the text does not parse, it is left untouched.
        /// </summary>
        public override void Format()
        {
            try
            {
                var xmlText = XDocument.Parse(Text);
                var declaration = xmlText.Declaration;
                if (declaration != null && !string.IsNullOrEmpty(declaration.ToString()))
                {
                    Text = declaration + Environment.NewLine + xmlText;
                }
                else
                {
                    Text = xmlText.ToString();
                }
            }
            catch (Exception)
            {
                if (WriteXmlMessages)
                {
                    PostWarning(Properties.Resources.NoFormatForInvalidDocument, -1, -1, 0);
                }
            }
        }

        public override char[] GetWordParts()
        {
            return new[] { '<', '!' };
        }

        /// <summary>
        /// An empty string counts as whitespace.
        /// </summary>
        public bool IsWhitespace(string value)
        {
            foreach (var character in value)
            {
                if (!DocumentUtilitites.IsWhitespaceOrNewline(character))
                {
                    return false;
                }
            }
            return true;
        }

        public bool Jump(string position, object tag)
        {
            return false;
        }

        /// <summary>
        /// Unwraps comments in the selection, or on the caret's line when nothing is selected.
        /// </summary>
        public override void Uncomment()
        {
            if (SelectionLength > 0)
            {
                UncommentRange(SelectionStart, SelectionLength);
                return;
            }

            var line = Document.GetLineByOffset(CaretOffset);
            UncommentRange(line.Offset, line.Length);
        }

        public void Validate()
        {
            if (Validating)
            {
                return;
            }

            ValidateInternal();
        }


        #endregion Methods

        #region Protected methods
        /// <summary>
        /// Reparses with the queued changes and maps the node at the caret to a scope name. If
        /// parsing throws, the parser is reset and the base scope is used; the queued changes are
        /// still dropped because the next parse after Clear starts from scratch.
        /// </summary>
        protected override CompletionScope GetScope()
        {
            AXmlObject child;
            try
            {
                Parser.Lock.EnterWriteLock();
                doc = Parser.Parse(Text, changesSinceLastParse);
                child = doc.GetChildAtOffset(TextArea.Caret.Offset);
            }
            catch (Exception)
            {
                Parser.Clear();
                return base.GetScope();
            }
            finally
            {
                changesSinceLastParse.Clear();
                Parser.Lock.ExitWriteLock();
            }

            // Checked in this order, and the first match decides: end tag, tag, attribute, text
            // directly inside an element, then element.
            var tag = child as AXmlTag;
            if (tag != null)
            {
                return tag.IsEndTag ? new CompletionScope("EndTag") : new CompletionScope("Tag");
            }
            if (child is AXmlAttribute)
            {
                return new CompletionScope("Attribute");
            }
            var text = child as AXmlText;
            if (text != null && text.Parent is AXmlElement)
            {
                return new CompletionScope("Content");
            }
            if (child is AXmlElement)
            {
                return new CompletionScope("Element");
            }
            return base.GetScope();
        }

        /// <summary>
        /// EnableXmlParsing is assigned through its setter, so changing it here validates or clears
        /// markers right away.
        /// </summary>
        protected override void OnOptionsChangedOverride(EditorOptions options)
        {
            EnableXmlParsing = options.EnableXmlParsing;
            WriteXmlMessages = options.WriteXmlMessages;
            SchemaPath = options.SchemaPath;
        }

        /// <summary>
        /// Validation runs only while parsing is enabled; the base handler always runs.
        /// </summary>
        protected override void OnReparseNeeded()
        {
            if (EnableXmlParsing)
            {
                Validate();
            }
            base.OnReparseNeeded();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Removes the first ordinal occurrence of the range's text from a snapshot of the whole
        /// document and returns what is left.
        /// </summary>
        static string GetTextWithoutRange(ITextSource document, int startOffset, int length)
        {
            var snapshot = document.CreateSnapshot();
            var word = document.GetText(startOffset, length);
            var wordLocationInDocument = snapshot.Text.IndexOf(word, StringComparison.Ordinal);
            return snapshot.Text.Remove(wordLocationInDocument, word.Length);
        }

        /// <summary>
        /// Wraps a range in "&lt;!--" and "--&gt;", leaving out a comment at its start or end. The
        /// wrap is applied only if the document without the range still parses as XML.
        /// </summary>
        void CommentRange(int startOffset, int length)
        {
            // Moves the start forward by the distance FindNextWordStartRelativeTo reports and
            // shortens the length by the same amount, so the end of the range stays fixed.
            var difference = DocumentUtilitites.FindNextWordStartRelativeTo(Document, startOffset);
            startOffset += difference;
            length -= difference;

            if (length <= 0)
            {
                return;
            }

            var text_with_whitespace = Document.GetText(startOffset, length);
            // The rest of the document outside the range, checked at the IsValidXml step below.
            var text = GetTextWithoutRange(Document, startOffset, length);

            // Uncomment text if was commented
            if (text_with_whitespace.StartsWith("<!--"))
            {
                // A leading comment is stepped over together with the whitespace after it.
                // Example: for "<!-- a --> <b/>", "-->" is found at 7, so the start moves by 10
                // and then past the space, leaving "<b/>".
                var uncommentOffset = text_with_whitespace.IndexOf("-->", StringComparison.Ordinal);
                var matches = commentRegex.Matches(text_with_whitespace);

                if (uncommentOffset > -1)
                {
                    int diff = uncommentOffset + 3;
                    startOffset += diff;
                    length -= diff;

                    //shift white spaces inside the comment
                    int tmpDifference = DocumentUtilitites.FindNextWordStartRelativeTo(Document, startOffset);
                    startOffset += tmpDifference;
                    length -= tmpDifference;

                    // Nothing is left after the leading comment, so there is nothing to wrap.
                    if (length < 1)
                    {
                        return;
                    }

                    text_with_whitespace = Document.GetText(startOffset, length);
                }
            }

            // A trailing comment is cut off by shrinking the length, so Replace leaves it in
            // place. Example: for "<b/><!-- c -->", "<!--" is at 4, the length drops by 10 and the
            // text becomes "<b/>".
            if (text_with_whitespace.EndsWith("-->"))
            {
                var commentStartOffset = text_with_whitespace.LastIndexOf("<!--", StringComparison.Ordinal);
                var commentMatchesLength = text_with_whitespace.Length - commentStartOffset;

                length -= commentMatchesLength;
                text_with_whitespace = text_with_whitespace.Substring(0, commentStartOffset);

                int commentMatches = (commentRegex.Matches(text_with_whitespace)).Count;
            }

            if (IsValidXml(text))
            {
                // XML comments cannot nest, so each inner comment is closed around. Example:
                // "<a/><!--x--><b/>" becomes "<!--<a/>--><!--x--><!--<b/>-->", keeping the inner
                // comment as a separate comment between two new ones.
                if (commentRegex.IsMatch(text_with_whitespace))
                {
                    text_with_whitespace = commentRegex.Replace(text_with_whitespace, e => "-->" + e.Value + "<!--");
                }
                text_with_whitespace = "<!--" + text_with_whitespace + "-->";
                Document.Replace(startOffset, length, text_with_whitespace);
            }
        }

        /// <summary>
        /// Each marker gets a fresh Guid id, and its message is also stored as its Tag.
        /// </summary>
        TextMarker CreateMarker(int offset, int lenght, string message)
        {
            return new TextMarker(offset, lenght, message)
            {
                MarkerType = TextMarkerType.SquigglyUnderline,
                Color = System.Windows.Media.Colors.Red,
                Tag = message,
                Id = Guid.NewGuid().ToString()
            };
        }

        /// <summary>
        /// Publishes XmlValidatorLoading with this file's path; the validator a subscriber puts
        /// into the event args is used, and null stays when none does. Exceptions are logged and
        /// also give null.
        /// </summary>
        IXmlValidator LoadXmlValidator()
        {
            try
            {
                XmlValidatorLoadingEventArgs eventArgs = new XmlValidatorLoadingEventArgs() { FilePath = this.FilePath };
                EditorEvents.GetEvent<XmlValidatorLoading>().Publish(eventArgs);
                return eventArgs.Validator;
            }
            catch (Exception ex)
            {
                TraceLog.Error("Error while loading the XmlValidator");
                TraceLog.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Queues each change for the next incremental parse.
        /// </summary>
        void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            changesSinceLastParse.Add(e);
        }

        /// <summary>
        /// Errors with line info get a marker; those without only produce a posted message. With
        /// column -1, the marker starts at the offset of the line that GetLineWithoutIndent
        /// returns. Otherwise it starts at the given line and column. Its length comes from
        /// e.Length, else from the word under that offset, else 1.
        /// </summary>
        void OnValidationError(object sender, XmlValidationErrorEventArgs e)
        {
            if (e.HasLineInfo)
            {
                int wordBegin;
                int wordLength = 1;

                //Column is not set so it should not be highlited
                if (e.Column == -1)
                {
                    wordBegin = DocumentUtilitites.GetLineWithoutIndent(Document, e.Line).Offset;
                }
                else
                {
                    //Get pointer to word
                    wordBegin = Document.GetOffset(e.Line, e.Column);
                }

                var word = DocumentUtilitites.GetWordUnderOffset(this, wordBegin);
                //Set wordHight
                if (e.Length.HasValue)
                {
                    wordLength = e.Length.Value;
                }
                else if (!string.IsNullOrEmpty(word))
                {
                    wordLength = word.Length;
                }

                var marker = CreateMarker(wordBegin, wordLength, e.Message);

                MarkerService.AddMarker(marker);
                // Redraws the background layer so the new squiggle appears immediately.
                TextArea.TextView.InvalidateLayer(ICSharpCode.AvalonEdit.Rendering.KnownLayer.Background);

                if (WriteXmlMessages)
                {
                    PostError(e.Message, e.Line, e.Column, wordLength);
                }
            }
            else
            {
                if (WriteXmlMessages)
                {
                    PostError(e.Message, -1, -1, 0);
                }
            }
        }

        /// <summary>
        /// Deletes from the end of the first child (the start tag) to the end of the last child
        /// (the end tag), which takes out any whitespace content and the closing tag; offsets come
        /// from the last parsed tree.
        /// </summary>
        void RemoveEndElement(AXmlElement element)
        {
            var startIndex = element.Children.ElementAt(0).EndOffset;
            var length = element.Children.Last().EndOffset - startIndex;
            Document.Remove(startIndex, length);
        }

        void TextAreaOnTextEntered(object sender, TextCompositionEventArgs e)
        {
            // Only a "/" typed directly before a ">" triggers this; the length check keeps
            // GetCharAt in range at the end of the document.
            if (e.Text == "/" && Document.TextLength > CaretOffset && Document.GetCharAt(CaretOffset) == '>')
            {
                TryDoAutoCollapse(e);
            }
        }

        /// <summary>
        /// Maps the mouse point to a document offset and shows the tooltip of the first marker at
        /// that offset; pos is null when the pointer is not over text.
        /// </summary>
        void TextEditorMouseHover(object sender, MouseEventArgs e)
        {
            var pos = base.GetPositionFromPoint(e.GetPosition(this));
            if (pos != null)
            {
                var offset = Document.GetOffset(new TextLocation(pos.Value.Line, pos.Value.Column));

                foreach (var marker in MarkerService.GetMarkers(offset))
                {
                    toolTip.PlacementTarget = this;
                    toolTip.Content = marker.ToolTip;
                    toolTip.IsOpen = true;
                    e.Handled = true;
                    break;
                }
            }
        }
        void TextEditorMouseHoverStopped(object sender, MouseEventArgs e)
        {
            toolTip.IsOpen = false;
        }

        /// <summary>
        /// Collapses only an element that has an end tag and exactly two children (start and end
        /// tag), or three children whose middle one is whitespace-only text; anything else is left
        /// alone. Marking the input handled ends the event's further processing.
        /// </summary>
        void TryDoAutoCollapse(TextCompositionEventArgs e)
        {
            var selectedNode = doc.GetChildAtOffset(this.CaretOffset) as AXmlElement;
            if (selectedNode != null)
            {
                if (!selectedNode.HasEndTag)
                {
                    return;
                }
                var childCount = selectedNode.Children.Count;
                if (childCount < 2 || childCount > 3)
                {
                    return;
                }
                if (childCount == 3)
                {
                    var text = selectedNode.Children[1] as global::ICSharpCode.AvalonEdit.Xml.AXmlText;
                    if (text == null || !IsWhitespace(text.Value))
                    {
                        return;
                    }
                }

                RemoveEndElement(selectedNode);

                e.Handled = true;
            }
        }

        /// <summary>
        /// A range without any complete comment is left unchanged.
        /// </summary>
        void UncommentRange(int startOffset, int lenth)
        {
            var text = Document.GetText(startOffset, lenth);
            if (commentRegex.IsMatch(text))
            {
                // Strips 4 characters of "<!--" and 3 of "-->" from each comment.
                text = commentRegex.Replace(text, e => e.Value.Substring(4, e.Value.Length - 7));

                // Wraps the replacement in a single document update.
                Document.BeginUpdate();
                Document.Replace(startOffset, lenth, text);
                Document.EndUpdate();
            }
        }

        /// <summary>
        /// Clears posted messages, then reparses. A parse exception resets the parser and clears
        /// markers without reporting anything. Otherwise the old markers are replaced by one per
        /// syntax error. The external validator only runs when there are no syntax errors, so it
        /// never sees text the parser already rejects.
        /// </summary>
        void ValidateInternal()
        {
            if (WriteXmlMessages)
            {
                PostClear();
            }

            Parser.Lock.EnterWriteLock();
            try
            {
                doc = Parser.Parse(Text, changesSinceLastParse);
            }
            catch (Exception)
            {
                Parser.Clear();
                MarkerService.ClearAllMarkers();
                return;
            }
            finally
            {
                changesSinceLastParse.Clear();
                Parser.Lock.ExitWriteLock();
            }

            MarkerService.ClearAllMarkers();

            foreach (var error in doc.SyntaxErrors)
            {
                var marker = CreateMarker(error.StartOffset, error.Length, error.Message);

                MarkerService.AddMarker(marker);

                // Converts the error offset to line and column for the posted message.
                var location = Document.GetLocation(error.StartOffset);
                if (WriteXmlMessages)
                {
                    PostError(error.Message, location.Line, location.Column, error.Length);
                }
            }

            if (doc.SyntaxErrors.Any())
            {
                return;
            }

            // Set just before the validator runs; the finally below resets it, so a throwing
            // validator does not block later validations.
            Validating = true;

            try
            {
                if (validator != null)
                {
                    validator.Validate(Text);
                }
            }
            catch (XmlException ex)
            {
                // Only exceptions that carry a position get markers; the rest are posted as
                // messages alone.
                if (ex.LineNumber > 0)
                {
                    // ugly workaround here, we can't access those message from .net - they're native resource strings
                    var argsField = typeof(XmlException).GetField("args", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (argsField != null)
                    {
                        var args = argsField.GetValue(ex) as string[];
                        int lineNumberArg;
                        const int lineNumberIndex = 1;
                        // When the non-public args field holds three strings and the second one
                        // parses as an integer, that integer is taken as a line number and the
                        // whole line is marked.
                        if (args != null && args.Length == 3 && int.TryParse(args[lineNumberIndex], out lineNumberArg))
                        {
                            var documentLine = DocumentUtilitites.GetLineWithoutIndent(Document, lineNumberArg);

                            var marker = CreateMarker(documentLine.Offset, documentLine.EndOffset - documentLine.Offset, ex.Message);

                            MarkerService.AddMarker(marker);
                        }
                    }

                    // Despite its name, this is an offset from the exception's line and position;
                    // the marker runs from there to the end of that line.
                    var lineNumber = Document.GetOffset(ex.LineNumber, ex.LinePosition);
                    var line = Document.GetLineByOffset(lineNumber);
                    var mark = CreateMarker(lineNumber, line.EndOffset - lineNumber, ex.Message);
                    MarkerService.AddMarker(mark);
                    if (WriteXmlMessages)
                    {
                        PostError(ex.Message, ex.LineNumber, ex.LinePosition, 0);
                    }
                }
                else
                {
                    if (WriteXmlMessages)
                    {
                        PostError(ex.Message, -1, -1, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other validator failure is reported only as a message, without a marker.
                if (WriteXmlMessages)
                {
                    PostError(ex.Message, -1, -1, 0);
                }
            }
            finally
            {
                Validating = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Routed commands owned by XmlEditor, each on Ctrl+Alt plus its initial letter: C comment, U
    /// uncomment, V validate, F format.
    /// </summary>
    public static class XmlEditorCommands
    {
        #region Declarations

        public static readonly RoutedCommand Comment = new RoutedCommand("Comment", typeof(XmlEditor), new InputGestureCollection { new KeyGesture(Key.C, ModifierKeys.Control | ModifierKeys.Alt) });

        public static readonly RoutedCommand Uncomment = new RoutedCommand("Uncomment", typeof(XmlEditor), new InputGestureCollection { new KeyGesture(Key.U, ModifierKeys.Control | ModifierKeys.Alt) });

        public static readonly RoutedCommand Validate = new RoutedCommand("Validate", typeof(XmlEditor), new InputGestureCollection { new KeyGesture(Key.V, ModifierKeys.Control | ModifierKeys.Alt) });

        public static readonly RoutedCommand Format = new RoutedCommand("Format", typeof(XmlEditor), new InputGestureCollection { new KeyGesture(Key.F, ModifierKeys.Control | ModifierKeys.Alt) });

        #endregion Declarations
    }
}
