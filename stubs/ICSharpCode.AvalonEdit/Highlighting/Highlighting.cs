// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A syntax highlighting definition.</summary>
    public interface IHighlightingDefinition
    {
        string Name { get; }

        HighlightingRuleSet MainRuleSet { get; }
    }

    /// <summary>Resolves definitions that a definition refers to.</summary>
    public interface IHighlightingDefinitionReferenceResolver
    {
        IHighlightingDefinition GetDefinition(string name);
    }

    /// <summary>A set of highlighting rules (the stand-in holds no rules; it colours nothing).</summary>
    public class HighlightingRuleSet
    {
    }

    /// <summary>Colour and font of a highlighted section.</summary>
    public class HighlightingColor
    {
        public HighlightingBrush Foreground { get; set; }

        public HighlightingBrush Background { get; set; }

        public FontWeight? FontWeight { get; set; }

        public FontStyle? FontStyle { get; set; }
    }

    /// <summary>A brush of a highlighting colour.</summary>
    public abstract class HighlightingBrush
    {
        public abstract Brush GetBrush(ICSharpCode.AvalonEdit.Rendering.ITextRunConstructionContext context);
    }

    /// <summary>A highlighted range of a line.</summary>
    public class HighlightedSection
    {
        public int Offset { get; set; }

        public int Length { get; set; }

        public HighlightingColor Color { get; set; }
    }

    /// <summary>A line with its highlighted sections.</summary>
    public class HighlightedLine
    {
        public IList<HighlightedSection> Sections { get; } = new List<HighlightedSection>();
    }

    /// <summary>Highlights document lines.</summary>
    public interface IHighlighter
    {
        HighlightedLine HighlightLine(int lineNumber);
    }

    /// <summary>Highlights the lines of a document by a rule set (the stand-in gives lines without sections).</summary>
    public class DocumentHighlighter : IHighlighter
    {
        private readonly TextDocument document;

        public DocumentHighlighter(TextDocument document, HighlightingRuleSet baseRuleSet)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public HighlightedLine HighlightLine(int lineNumber)
        {
            this.document.GetLineByNumber(lineNumber); // refuses a line number the document does not have
            return new HighlightedLine();
        }
    }

    /// <summary>Builds WPF runs of a text with highlighted ranges.</summary>
    public sealed class HighlightedInlineBuilder
    {
        private readonly string text;
        private readonly List<KeyValuePair<int, HighlightingColor>> changes = new List<KeyValuePair<int, HighlightingColor>>();

        public HighlightedInlineBuilder(string text)
        {
            this.text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public void SetHighlighting(int offset, int length, HighlightingColor color)
        {
            // Only the offset and colour are kept, and the length is ignored.
            this.changes.Add(new KeyValuePair<int, HighlightingColor>(offset, color));
        }

        /// <summary>
        /// One run of the whole text is returned and every recorded highlighting is ignored. The
        /// library splits the text into runs formatted by each section's colour.
        /// </summary>
        public Run[] CreateRuns() => new[] { new Run(this.text) };
    }

    /// <summary>Options of the HTML copy.</summary>
    public class HtmlOptions
    {
        public HtmlOptions(TextEditorOptions options)
        {
            this.TabSize = options?.IndentationSize ?? 4;
        }

        public int TabSize { get; }
    }

    /// <summary>Puts HTML on the clipboard in the CF_HTML format.</summary>
    public static class HtmlClipboard
    {
        /// <summary>The segment as HTML: escaped text, line breaks as br.</summary>
        public static string CreateHtmlFragment(TextDocument document, IHighlighter highlighter, ISegment segment, HtmlOptions options)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // The highlighter is ignored, so the HTML carries no colours; the library wraps each
            // highlighted section in styled spans.
            string text = document.GetText(segment);
            string escaped = System.Net.WebUtility.HtmlEncode(text).Replace("\r\n", "\n").Replace("\n", "<br>" + Environment.NewLine);
            return escaped.Replace("\t", new string(' ', options?.TabSize ?? 4).Replace(" ", "&nbsp;"));
        }

        /// <summary>Adds the fragment to the data object in the CF_HTML clipboard format.</summary>
        public static void SetHtml(DataObject dataObject, string htmlFragment)
        {
            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            const string header = "Version:0.9\r\nStartHTML:{0:d8}\r\nEndHTML:{1:d8}\r\nStartFragment:{2:d8}\r\nEndFragment:{3:d8}\r\n";
            const string start = "<html><body>\r\n<!--StartFragment-->";
            const string end = "<!--EndFragment-->\r\n</body></html>";
            int headerLength = string.Format(header, 0, 0, 0, 0).Length;
            int fragmentStart = headerLength + start.Length;
            int fragmentEnd = fragmentStart + System.Text.Encoding.UTF8.GetByteCount(htmlFragment);
            string html = string.Format(header, headerLength, fragmentEnd + end.Length, fragmentStart, fragmentEnd) + start + htmlFragment + end;
            dataObject.SetText(html, TextDataFormat.Html);
        }
    }

    /// <summary>The registered highlighting definitions, by name and file extension.</summary>
    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        private readonly Dictionary<string, IHighlightingDefinition> byName = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, IHighlightingDefinition> byExtension = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IHighlightingDefinition> all = new List<IHighlightingDefinition>();

        /// <summary>
        /// The instance starts empty in this stub; the library's instance comes with its built-in
        /// definitions already registered.
        /// </summary>
        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public ReadOnlyCollection<IHighlightingDefinition> HighlightingDefinitions
        {
            get
            {
                lock (this.all)
                {
                    return this.all.ToList().AsReadOnly();
                }
            }
        }

        public IHighlightingDefinition GetDefinition(string name)
        {
            lock (this.all)
            {
                return name != null && this.byName.TryGetValue(name, out IHighlightingDefinition definition) ? definition : null;
            }
        }

        public IHighlightingDefinition GetDefinitionByExtension(string extension)
        {
            lock (this.all)
            {
                return extension != null && this.byExtension.TryGetValue(extension, out IHighlightingDefinition definition) ? definition : null;
            }
        }

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            if (highlighting == null)
                throw new ArgumentNullException(nameof(highlighting));
            lock (this.all)
            {
                this.all.Add(highlighting);
                if (name != null)
                    this.byName[name] = highlighting;
                foreach (string extension in extensions ?? new string[0])
                    this.byExtension[extension] = highlighting;
            }
        }
    }


    /// <summary>A highlighting definition file is not valid.</summary>
    [Serializable]
    public class HighlightingDefinitionInvalidException : Exception
    {
        public HighlightingDefinitionInvalidException(string message)
            : base(message)
        {
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    /// <summary>Reads highlighting definitions (.xshd).</summary>
    public static class HighlightingLoader
    {
        public static XshdSyntaxDefinition LoadXshd(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            reader.MoveToContent();
            if (reader.LocalName != "SyntaxDefinition")
                throw new HighlightingDefinitionInvalidException("Expected SyntaxDefinition, found " + reader.LocalName);
            // Only the name and extensions attributes are read, and the body is skipped. The
            // library's loader parses the colours and rule sets and rejects a definition it finds
            // invalid.
            var definition = new XshdSyntaxDefinition { Name = reader.GetAttribute("name") };
            string extensions = reader.GetAttribute("extensions");
            if (extensions != null)
            {
                foreach (string extension in extensions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    definition.Extensions.Add(extension.Trim());
            }
            reader.Skip();
            return definition;
        }

        /// <summary>
        /// The resolver is ignored here, so references to other definitions are never looked up.
        /// </summary>
        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver) => new XshdHighlightingDefinition(LoadXshd(reader).Name);

        private sealed class XshdHighlightingDefinition : IHighlightingDefinition
        {
            public XshdHighlightingDefinition(string name)
            {
                this.Name = name;
                this.MainRuleSet = new HighlightingRuleSet();
            }

            public string Name { get; }

            public HighlightingRuleSet MainRuleSet { get; }
        }
    }

    /// <summary>The root of a .xshd file.</summary>
    public class XshdSyntaxDefinition
    {
        public string Name { get; set; }

        public IList<string> Extensions { get; } = new List<string>();
    }
}
