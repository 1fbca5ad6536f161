/*
 * Provides an AvalonEdit-based editor for snippet files. It registers a highlighting definition
 * for the .snippet extension at most once per process, and each instance adds the placeholder
 * colorizer.
 */
using System.Linq;
using System.Xml;

using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

using BelneVel.CoreUtil.Reflection;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;

namespace BelneVel.Editors.Snippet
{
    public class SnippetEditor : LandaliaTextEditor
    {
        static SnippetEditor()
        {
            // The static constructor runs once per type; this check also skips registration when a
            // .snippet definition already exists, whoever registered it.
            if (HighlightingManager.Instance.GetDefinitionByExtension(".snippet") != null)
                return;

            // Register .snippet Highlighting
            using (var xshr = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(KrlEditor).Assembly, "Snippet.xshd")))
            {
                // The embedded Snippet.xshd is opened twice because each reader is consumed once:
                // the first is parsed into the raw XSHD model to get its name and extensions, and
                // the second is loaded into the compiled definition that is registered.
                var xshrr = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(KrlEditor).Assembly, "Snippet.xshd"));
                var highlighting = HighlightingLoader.LoadXshd(xshr);
                var highlightingDefinition = HighlightingLoader.Load(xshrr, HighlightingManager.Instance);
                // Registration also requires that no definition already exists under the same
                // name.
                if (HighlightingManager.Instance.GetDefinition(highlighting.Name) == null)
                    HighlightingManager.Instance.RegisterHighlighting(highlighting.Name, highlighting.Extensions.ToArray(), highlightingDefinition);
            }
        }

        /// <summary>
        /// Chains to the full constructor with a null environment.
        /// </summary>
        public SnippetEditor(string filePath)
            :this(filePath, null)
        {

        }

        public SnippetEditor(string filePath, IEditorEnvironment environment)
            : base(filePath, environment)
        {
            // Added after the base constructor has built the text area, so every SnippetEditor
            // instance colors $…$ placeholders.
            TextArea.TextView.LineTransformers.Add(new Transformer());
        }
    }
}
