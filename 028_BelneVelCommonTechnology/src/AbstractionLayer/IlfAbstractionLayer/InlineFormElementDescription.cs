/*
 * Plain data holder for an inline-form element's identifier, enabled and visible state, label and
 * name.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class InlineFormElementDescription
    {
        public string Identifier { get; set; }

        public bool IsEnabled { get; set; }
        
        public bool IsVisible { get; set; }

        public string Label { get; set; }

        public string Name { get; set; }
    }
}
