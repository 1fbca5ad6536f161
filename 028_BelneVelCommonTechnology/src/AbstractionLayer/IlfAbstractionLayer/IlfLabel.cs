/*
 * Label wrapper that adds Text to the shared Element behaviour. It keeps its own typed reference
 * to the same InlineFormLabel it passes to the base, so Text reads and writes go straight to that
 * label.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class IlfLabel : Element, IInlineFormLabel
    {
        private readonly InlineFormLabel internalLabel;

        public IlfLabel(InlineFormLabel internalLabel)
            : base(internalLabel)
        {
            this.internalLabel = internalLabel;
        }

        public string Text
        {
            get
            {
                return this.internalLabel.Text;
            }

            set
            {
                this.internalLabel.Text = value;
            }
        }
    }
}
