/*
 * Answers visibility queries for inline-form elements. IsVisible returns true for every element
 * and never consults the stored inline form.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class ElementStateProvider : IElementStateProvider
    {
        private readonly IInlineForm inlineForm;

        public ElementStateProvider(IInlineForm inlineForm)
        {
            this.inlineForm = inlineForm;
        }

        public bool IsVisible(IInlineFormElement element)
        {
            // Ignores the element argument, including null.
            return true;
        }
    }
}
