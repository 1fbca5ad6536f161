/*
 * Factory that creates a context actions renderer for one editor, fed by the given context action
 * providers.
 */
using System.Collections.Generic;

namespace BelneVel.Editors.Common.ContextActions
{
    public interface IContextActionsRendererProvider
    {
        IContextActionsRenderer CreateRenderer(LandaliaTextEditor landaliaTextEditor, IEnumerable<IContextActionsProvider> providers);
    }
}
