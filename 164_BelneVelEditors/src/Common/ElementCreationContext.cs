/*
 * Wraps the inline element being rendered so that a control factory receives it when asked to
 * build its UI.
 */
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common
{
    internal class ElementCreationContext : IElementCreationContext
    {
        public ElementCreationContext(IInlineElement inlineElement)
        {
            this.InlineElement = inlineElement;
        }

        public IInlineElement InlineElement { get; }
    }
}
