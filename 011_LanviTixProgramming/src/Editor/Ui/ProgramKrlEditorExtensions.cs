using System.Linq;
using System.Windows;
using BelneVel.Editors.Krl;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System.Xml;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Document;
using LanviTix.Programming.Editor.Ui.Debugger;
using BelneVel.CoreUtil.Reflection;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Common;
using System;
using System.ComponentModel;


namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// Provides extensions for the <see cref="KrlEditor"/>
    /// </summary>
    internal static class ProgramKrlEditorExtensions
    {
        /// <summary>
        /// Shared across all editors, because the themed resources depend only on which theme is
        /// active.
        /// </summary>
        private static readonly IDebuggerVisualizeResources DarkThemeDebuggerVisualizeResources = new DarkThemeDebuggerVisualizeResources();
        private static readonly IDebuggerVisualizeResources LightThemeDebuggerVisualizeResources = new LightThemeDebuggerVisualizeResources();


        /// <summary>
        /// Adds a new service to the KRL editor
        /// </summary>
        /// <typeparam name="T">The service type</typeparam>
        /// <param name="editor">The editor</param>
        /// <param name="service">The service</param>
        public static void AddEditorService<T>(this KrlEditor editor, T service) where T : class
        {
            // A null service is ignored rather than registered.
            if (service == null)
            {
                return;
            }

            editor.TextArea.TextView.Services.AddService(typeof(T), service);
        }

        /// <summary>
        /// Applies the current theme to the given KRL editor
        /// </summary>
        /// <param name="editor">The krl editor</param>
        public static void ApplyCurrentTheme(this KrlEditor editor)
        {
            // Resource lookups below need the application theme resources, so they are skipped in
            // the designer.
            if(DesignerProperties.GetIsInDesignMode(editor))
            {
                return;
            }

            // The theme check must come before the brushes; FindResource throws if a key such as
            // ThemeFgColor is missing.
            editor.SyntaxHighlighting = editor.IsDarkTheme() ? HighlightingManager.Instance.GetDarkTheme() : HighlightingManager.Instance.GetLightTheme();

            editor.Background = (System.Windows.Media.Brush)editor.FindResource("ThemeBgBrush");
            editor.Foreground = (System.Windows.Media.Brush)editor.FindResource("ThemeFgBrush");
            // Selection uses swapped colours: foreground brush as background and background brush
            // as text.
            editor.TextArea.SelectionBrush = (System.Windows.Media.Brush)editor.FindResource("ThemeFgBrush");
            editor.TextArea.SelectionForeground = (System.Windows.Media.Brush)editor.FindResource("ThemeBgBrush");

            // Only the first folding margin of this type is themed; without one, only the text
            // colours change.
            var foldingMargin = editor.TextArea.LeftMargins.OfType<LandaliaFoldingMargin>().FirstOrDefault();
            if (foldingMargin != null)
            {
                foldingMargin.FoldingMarkerBackgroundBrush = (System.Windows.Media.Brush)editor.FindResource("ThemeBgBrush");
                foldingMargin.FoldingMarkerBrush = (System.Windows.Media.Brush)editor.FindResource("ThemeFgBrush");
                foldingMargin.SelectedFoldingMarkerBrush = (System.Windows.Media.Brush)editor.FindResource("ThemeFgBrush");
                foldingMargin.SelectedFoldingMarkerBackgroundBrush = (System.Windows.Media.Brush)editor.FindResource("ThemeFgM2Brush");
            }
        }

        /// <summary>
        /// Collapses folds (fold comments excluded) that were previously defined in the KRL document
        /// </summary>
        /// <param name="editor">The krl editor</param>
        public static void CollapseKrlFolds(this KrlEditor editor)
        {
            var foldingManager = editor?.GetService<LandaliaFoldingManager>();
            if (foldingManager == null)
            {
                return;
            }

            // Foldings are refreshed first, so folds for text edited since the last update are
            // included.
            editor.FoldingStrategy.UpdateFoldings(foldingManager, editor.Document);
            // Only folds whose text starts with ";FOLD" after leading spaces or tabs are
            // collapsed, ignoring case.
            foreach (var fold in foldingManager.AllFoldings
                .Where(f => f.TextContent.TrimStart(new char[] { ' ', '\t' })
                                         .StartsWith(";FOLD", System.StringComparison.CurrentCultureIgnoreCase)))
            {
                fold.IsFolded = true;
            }
        }

        /// <summary>
        /// Returns the themed debugger visualize resources (color scheme) for the KRL editor
        /// </summary>
        /// <param name="editor">The KRL editor</param>
        /// <returns>The debugger visualize resources based on the current theme</returns>
        public static IDebuggerVisualizeResources GetThemedDebuggerVisualizeResources(this KrlEditor editor)
        {
            return editor.IsDarkTheme()
                ? DarkThemeDebuggerVisualizeResources
                : LightThemeDebuggerVisualizeResources;
        }

        /// <summary>
        /// Get the attribute lines count starting from the top, if any
        /// </summary>
        /// <param name="textView">The text view containing the text document</param>
        /// <returns>The number of attribute lines at the start of the document, 0 if none exist or textview is null</returns>
        public static int GetKrlModuleAttributeCount(this TextView textView)
        {
            // A null view gives 0; a view whose Document is null also gives 0 through the callee.
            return textView?.Document.GetKrlModuleAttributeCount() ?? 0;
        }

        /// <summary>
        /// Get the attribute lines count starting from the top, if any
        /// </summary>
        /// <param name="textDocument">The text document instance</param>
        /// <returns>The number of attribute lines at the start of the document, 0 if none exist or document is null</returns>
        public static int GetKrlModuleAttributeCount(this TextDocument textDocument)
        {
            if (textDocument == null)
            {
                return 0;
            }

            var count = 0;
            // Counting stops at the first line that does not start with "&", so attribute lines
            // further down are not counted.
            foreach (var line in textDocument.Lines)
            {
                // An empty trim array strips all leading white space; StartsWith uses
                // culture-sensitive comparison.
                if (textDocument.GetText(line)
                    .TrimStart(Array.Empty<char>())
                    .StartsWith("&"))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the dark theme KRL highlighting definition
        /// </summary>
        /// <param name="highlightingManager">The highlighting manager</param>
        private static IHighlightingDefinition GetDarkTheme(this HighlightingManager highlightingManager)
        {
            // The definition is loaded from resources only once and reused from the manager after
            // that.
            var highlightingDef = highlightingManager.GetDefinition("KRLDark");
            if (highlightingDef != null)
            {
                return highlightingDef;
            }

            var xshdName = typeof(ProgramKrlEditorExtensions).Namespace + ".KRLDark.xshd";
            // The resource is read twice, once into the XSHD model for its name and extensions and
            // once to build the definition.
            using (XmlReader xr = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(ProgramKrlEditorExtensions).Assembly, xshdName)))
            {
                XmlTextReader xr2 = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(ProgramKrlEditorExtensions).Assembly, xshdName));
                XshdSyntaxDefinition xshd = HighlightingLoader.LoadXshd(xr);
                highlightingDef = HighlightingLoader.Load(xr2, highlightingManager);
                highlightingManager.RegisterHighlighting(xshd.Name, xshd.Extensions.ToArray(), highlightingDef);
            }

            return highlightingDef;
        }

        /// <summary>
        /// Returns the light theme KRL highlighting definition
        /// </summary>
        /// <param name="highlightingManager">The highlighting manager</param>
        private static IHighlightingDefinition GetLightTheme(this HighlightingManager highlightingManager)
        {
            // The light theme is whatever definition is registered for the ".dat" extension.
            return highlightingManager.GetDefinitionByExtension(".dat");
        }

        /// <summary>
        /// Returns whether the specified <paramref name="element"/> has a dark color theme
        /// </summary>
        /// <param name="element">The framework element</param>
        private static bool IsDarkTheme(this FrameworkElement element)
        {
            // The theme counts as dark when at least two of the foreground R, G and B channels are
            // above 0x80; for example, (200, 200, 50) is dark and (200, 50, 50) is light.
            var themeFgColor = (System.Windows.Media.Color)element.FindResource("ThemeFgColor");
            return (themeFgColor.R > 0x80 ? 1 : 0) + 
                   (themeFgColor.G > 0x80 ? 1 : 0) + 
                   (themeFgColor.B > 0x80 ? 1 : 0) >= 2;
        }
    }
}
