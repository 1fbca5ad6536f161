// Stand-in for AvalonEdit's XML parser (ICSharpCode.AvalonEdit is not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Xml
{
    /// <summary>A node of the parsed XML text: its range and its parent.</summary>
    public abstract class AXmlObject : ISegment
    {
        public AXmlObject Parent { get; internal set; }

        public int StartOffset { get; internal set; }

        public int EndOffset { get; internal set; }

        public int Length => this.EndOffset - this.StartOffset;

        int ISegment.Offset => this.StartOffset;

        /// <summary>The parents, nearest first.</summary>
        public IEnumerable<AXmlObject> GetAncestors()
        {
            for (AXmlObject parent = this.Parent; parent != null; parent = parent.Parent)
                yield return parent;
        }
    }

    /// <summary>A node with children.</summary>
    public abstract class AXmlContainer : AXmlObject
    {
        private readonly List<AXmlObject> children = new List<AXmlObject>();

        public ReadOnlyCollection<AXmlObject> Children => this.children.AsReadOnly();

        /// <summary>The child elements.</summary>
        public IEnumerable<AXmlElement> Elements => this.children.OfType<AXmlElement>();

        internal void AddChild(AXmlObject child)
        {
            child.Parent = this;
            this.children.Add(child);
        }

        /// <summary>
        /// The innermost node containing the offset; text and attributes also at their end offset;
        /// this node when no child contains it.
        /// </summary>
        public AXmlObject GetChildAtOffset(int offset)
        {
            foreach (AXmlObject child in this.children)
            {
                if ((child is AXmlAttribute || child is AXmlText) && offset == child.EndOffset)
                    return child;
                if (child.StartOffset < offset && offset < child.EndOffset)
                {
                    return child is AXmlContainer container ? container.GetChildAtOffset(offset) : child;
                }
            }

            return this;
        }
    }

    /// <summary>The parsed text: top-level tags, text and elements.</summary>
    public class AXmlDocument : AXmlContainer
    {
        private readonly List<SyntaxError> syntaxErrors = new List<SyntaxError>();

        public IEnumerable<SyntaxError> SyntaxErrors => this.syntaxErrors;

        internal void AddError(int start, int end, string message) => this.syntaxErrors.Add(new SyntaxError(start, end, message));
    }

    /// <summary>An element: its start tag, its content and its end tag (when it has one), as children.</summary>
    public class AXmlElement : AXmlContainer
    {
        public AXmlTag StartTag => (AXmlTag)this.Children[0];

        public string Name => this.StartTag.Name;

        public bool HasEndTag { get; internal set; }

        public IEnumerable<AXmlAttribute> Attributes => this.StartTag.Children.OfType<AXmlAttribute>();
    }

    /// <summary>A tag ("&lt;a&gt;", "&lt;a/&gt;", "&lt;/a&gt;") or other markup (comment, processing instruction, CDATA, DOCTYPE).</summary>
    public class AXmlTag : AXmlContainer
    {
        public string OpeningBracket { get; internal set; }

        public string ClosingBracket { get; internal set; }

        public string Name { get; internal set; } = string.Empty;

        public bool IsStartOrEmptyTag => this.OpeningBracket == "<";

        public bool IsStartTag => this.OpeningBracket == "<" && this.ClosingBracket == ">";

        public bool IsEmptyTag => this.OpeningBracket == "<" && this.ClosingBracket == "/>";

        public bool IsEndTag => this.OpeningBracket == "</";
    }

    /// <summary>Text between tags.</summary>
    public class AXmlText : AXmlObject
    {
        /// <summary>
        /// This is the raw text as written, with entity references left unresolved, whereas
        /// AvalonEdit's AXmlText.Value resolves them.
        /// </summary>
        public string Value { get; internal set; }
    }

    /// <summary>An attribute of a tag.</summary>
    public class AXmlAttribute : AXmlObject
    {
        public string Name { get; internal set; }

        /// <summary>
        /// This is the raw text between the quotes, with entity references left unresolved, whereas
        /// AvalonEdit's AXmlAttribute.Value resolves them.
        /// </summary>
        public string Value { get; internal set; }
    }

    /// <summary>A syntax error found while parsing.</summary>
    public class SyntaxError : ISegment
    {
        public SyntaxError(int startOffset, int endOffset, string message)
        {
            this.StartOffset = startOffset;
            this.EndOffset = Math.Max(startOffset, endOffset);
            this.Message = message;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public int Length => this.EndOffset - this.StartOffset;

        int ISegment.Offset => this.StartOffset;

        public string Message { get; }
    }

    /// <summary>
    /// Parses XML text into a tolerant tree (unclosed or unmatched tags are kept and reported as
    /// syntax errors). Each parse reads the whole text.
    /// </summary>
    public class AXmlParser
    {
        public ReaderWriterLockSlim Lock { get; } = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public AXmlDocument LastDocument { get; private set; }

        public void Clear()
        {
            this.LastDocument = null;
        }

        /// <summary>
        /// changesSinceLastParse is never read, and LastDocument is only overwritten, never reused.
        /// AvalonEdit's parser uses these changes to reuse the unchanged parts of the previous tree
        /// instead of rebuilding everything.
        /// </summary>
        public AXmlDocument Parse(string input, IEnumerable<DocumentChangeEventArgs> changesSinceLastParse)
        {
            input = input ?? string.Empty;
            var document = new AXmlDocument { StartOffset = 0, EndOffset = input.Length };
            var stack = new List<AXmlContainer> { document };
            int pos = 0;
            while (pos < input.Length)
            {
                AXmlContainer current = stack[stack.Count - 1];
                if (input[pos] != '<')
                {
                    int next = input.IndexOf('<', pos);
                    if (next < 0)
                        next = input.Length;
                    current.AddChild(new AXmlText { StartOffset = pos, EndOffset = next, Value = input.Substring(pos, next - pos) });
                    pos = next;
                    continue;
                }

                AXmlTag tag = ReadTag(input, pos, document);
                pos = tag.EndOffset;
                if (tag.IsStartTag)
                {
                    var element = new AXmlElement { StartOffset = tag.StartOffset, EndOffset = tag.EndOffset };
                    element.AddChild(tag);
                    current.AddChild(element);
                    stack.Add(element);
                }
                else if (tag.IsEmptyTag)
                {
                    var element = new AXmlElement { StartOffset = tag.StartOffset, EndOffset = tag.EndOffset };
                    element.AddChild(tag);
                    current.AddChild(element);
                }
                else if (tag.IsEndTag)
                {
                    int match = stack.FindLastIndex(c => c is AXmlElement e && e.Name == tag.Name);
                    if (match < 1)
                    {
                        document.AddError(tag.StartOffset, tag.EndOffset, "Unexpected end tag '" + tag.Name + "'.");
                        current.AddChild(tag);
                        continue;
                    }

                    for (int i = stack.Count - 1; i > match; i--)
                    {
                        var unclosed = (AXmlElement)stack[i];
                        document.AddError(unclosed.StartOffset, unclosed.StartTag.EndOffset, "Missing end tag for '" + unclosed.Name + "'.");
                        unclosed.EndOffset = tag.StartOffset;
                    }

                    var closed = (AXmlElement)stack[match];
                    closed.AddChild(tag);
                    closed.HasEndTag = true;
                    closed.EndOffset = tag.EndOffset;
                    stack.RemoveRange(match, stack.Count - match);
                }
                else
                {
                    current.AddChild(tag);
                }

                for (int i = 1; i < stack.Count; i++)
                    stack[i].EndOffset = Math.Max(stack[i].EndOffset, pos);
            }

            for (int i = stack.Count - 1; i >= 1; i--)
            {
                var unclosed = (AXmlElement)stack[i];
                unclosed.EndOffset = input.Length;
                document.AddError(unclosed.StartOffset, unclosed.StartTag.EndOffset, "Missing end tag for '" + unclosed.Name + "'.");
            }

            this.LastDocument = document;
            return document;
        }

        private static AXmlTag ReadTag(string input, int start, AXmlDocument document)
        {
            foreach (var markup in new[] { new[] { "<!--", "-->" }, new[] { "<![CDATA[", "]]>" }, new[] { "<?", "?>" } })
            {
                if (string.CompareOrdinal(input, start, markup[0], 0, markup[0].Length) == 0)
                {
                    int close = input.IndexOf(markup[1], start + markup[0].Length, StringComparison.Ordinal);
                    int end = close < 0 ? input.Length : close + markup[1].Length;
                    if (close < 0)
                        document.AddError(start, end, "'" + markup[1] + "' expected.");
                    return new AXmlTag { StartOffset = start, EndOffset = end, OpeningBracket = markup[0], ClosingBracket = close < 0 ? string.Empty : markup[1] };
                }
            }

            if (start + 1 < input.Length && input[start + 1] == '!')
            {
                int close = input.IndexOf('>', start);
                int end = close < 0 ? input.Length : close + 1;
                return new AXmlTag { StartOffset = start, EndOffset = end, OpeningBracket = "<!", ClosingBracket = close < 0 ? string.Empty : ">" };
            }

            var tag = new AXmlTag { StartOffset = start };
            int pos = start + 1;
            if (pos < input.Length && input[pos] == '/')
            {
                tag.OpeningBracket = "</";
                pos++;
            }
            else
            {
                tag.OpeningBracket = "<";
            }

            int nameStart = pos;
            while (pos < input.Length && IsNameChar(input[pos]))
                pos++;
            tag.Name = input.Substring(nameStart, pos - nameStart);
            if (tag.Name.Length == 0)
                document.AddError(start, pos, "Element name expected.");

            while (pos < input.Length)
            {
                char c = input[pos];
                if (c == '>')
                {
                    tag.ClosingBracket = ">";
                    tag.EndOffset = pos + 1;
                    return tag;
                }

                if (c == '/' && pos + 1 < input.Length && input[pos + 1] == '>')
                {
                    tag.ClosingBracket = "/>";
                    tag.EndOffset = pos + 2;
                    return tag;
                }

                if (c == '<')
                    break;
                if (char.IsWhiteSpace(c))
                {
                    pos++;
                    continue;
                }

                if (!IsNameChar(c))
                {
                    document.AddError(pos, pos + 1, "Unexpected '" + c + "' in tag.");
                    pos++;
                    continue;
                }

                pos = ReadAttribute(input, pos, tag, document);
            }

            tag.ClosingBracket = string.Empty;
            tag.EndOffset = pos;
            document.AddError(start, pos, "'>' expected.");
            return tag;
        }

        private static int ReadAttribute(string input, int start, AXmlTag tag, AXmlDocument document)
        {
            int pos = start;
            while (pos < input.Length && IsNameChar(input[pos]))
                pos++;
            var attribute = new AXmlAttribute { StartOffset = start, Name = input.Substring(start, pos - start), Value = string.Empty };
            int afterName = pos;
            while (pos < input.Length && char.IsWhiteSpace(input[pos]))
                pos++;
            if (pos < input.Length && input[pos] == '=')
            {
                pos++;
                while (pos < input.Length && char.IsWhiteSpace(input[pos]))
                    pos++;
                if (pos < input.Length && (input[pos] == '"' || input[pos] == '\''))
                {
                    char quote = input[pos];
                    int close = input.IndexOf(quote, pos + 1);
                    if (close < 0 || input.IndexOf('<', pos + 1, close - pos - 1) >= 0)
                    {
                        int end = close < 0 ? input.Length : close;
                        int lt = input.IndexOf('<', pos + 1);
                        if (lt >= 0 && lt < end)
                            end = lt;
                        document.AddError(start, end, "Closing " + quote + " expected.");
                        attribute.Value = input.Substring(pos + 1, end - pos - 1);
                        pos = end;
                    }
                    else
                    {
                        attribute.Value = input.Substring(pos + 1, close - pos - 1);
                        pos = close + 1;
                    }
                }
                else
                {
                    document.AddError(start, pos, "Quoted value expected for attribute '" + attribute.Name + "'.");
                }
            }
            else
            {
                pos = afterName;
                document.AddError(start, pos, "'=' expected after attribute '" + attribute.Name + "'.");
            }

            attribute.EndOffset = pos;
            tag.AddChild(attribute);
            return pos;
        }

        private static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == ':' || c == '-' || c == '.';
    }
}
