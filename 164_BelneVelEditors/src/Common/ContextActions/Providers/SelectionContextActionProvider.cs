using System.Collections.Generic;
using BelneVel.Editors.Common.ContextActions.Actions;

namespace BelneVel.Editors.Common.ContextActions.Providers
{
    /// <summary>
    /// Offers the actions on the selected text while the editor has a selection.
    /// </summary>
    public class SelectionContextActionProvider : IContextActionsProvider
    {
        /// <summary>
        /// Gets the context actions.
        /// </summary>
        /// <param name="context">The current context.</param>
        public IEnumerable<IContextAction> GetAvailableActions(EditorContext context)
        {
            if (context.Editor.TextArea.Selection.IsEmpty)
            {
                yield break;
            }

            yield return new LowerCaseSelectionContextAction();
        }
    }
}
