/*
 * Placeholder inline-form element that only stores the values assigned to it. Name has a private
 * setter that nothing here calls, so it stays null.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    internal class DummyInlineFormElement : IInlineFormElement
    {
        public DummyInlineFormElement(string id)
        {
            this.Id = id;
        }

        public string Id { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public string Label { get; set; }
        public string Name { get; private set; }
        public bool Translate { get; set; }
    }
}
