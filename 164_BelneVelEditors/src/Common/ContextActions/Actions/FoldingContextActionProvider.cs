/*
 * Offers a folding action at the caret only when the editor has a folding manager, the caret lies
 * inside at least one fold, and the last fold returned starts on the caret's line.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Folding;

namespace BelneVel.Editors.Common.ContextActions.Actions
{
    /// <summary>
    /// Bietet Aktionen zum Falten und Expandieren an.
    /// </summary>
    public class FoldingContextActionProvider
        : IContextActionsProvider
    {
        public IEnumerable<IContextAction> GetAvailableActions(EditorContext context)
        {
            var textEditor = context.Editor;
            var foldingManager = textEditor.GetService<LandaliaFoldingManager>();
            if (foldingManager == null)
            {
                // Editors without a folding manager get no folding actions.
                yield break;
            }

            var foldings = foldingManager.GetFoldingsContaining(context.CaretOffset);
            if (foldings.Count == 0)
            {
                yield break;
            }

            var foldingSection = foldings[foldings.Count - 1];
            if (textEditor.Document.GetLineByOffset(foldingSection.StartOffset).LineNumber != context.CaretLine)
            {
                // Aktion wird nur angeboten, wenn zumindest eine Faltung in der Zeile aufgezogen ist.
                yield break;
            }

            yield return new FoldingContextAction(foldings);
        }
    }
}
