/*
 * Exposes AvalonEdit's registered highlighting definitions, plus the KRL and XML definitions
 * looked up by name.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using BelneVel.Editors.Krl;
using System.Collections.Generic;

namespace BelneVel.Editors.Controls
{
    public static class SyntaxHighlightingDefinitions
    {
        static SyntaxHighlightingDefinitions()
        {
            // LoadHighlightings runs before All and the named lookups read
            // HighlightingManager.Instance. The static constructor runs once, on first access to
            // any member.
            KrlEditor.LoadHighlightings();
            All = HighlightingManager.Instance.HighlightingDefinitions;
            KrlHighlightingDefinition = HighlightingManager.Instance.GetDefinition("KRL");
            XmlHighlightingDefinition = HighlightingManager.Instance.GetDefinition("XML");
        }

        public static IReadOnlyCollection<IHighlightingDefinition> All { get; }

        public static IHighlightingDefinition KrlHighlightingDefinition { get; }

        public static IHighlightingDefinition XmlHighlightingDefinition { get; }
    }
}
