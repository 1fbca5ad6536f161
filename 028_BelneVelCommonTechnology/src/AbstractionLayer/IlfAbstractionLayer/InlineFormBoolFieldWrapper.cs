using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    /// <summary>
    /// Describes a bool field inside of an InlineForm
    /// </summary>
    public class InlineFormBoolFieldWrapper: ValueHolder<bool>, IInlineFormBoolField
    {
        /// <summary>
        /// Gets or sets, if the content should be translated
        /// </summary>
        public bool TranslateContent { get => ((InlineFormBoolField)InternalElement).Translate;
            // The cast throws InvalidCastException if InternalElement is not an
            // InlineFormBoolField.
            set => ((InlineFormBoolField)InternalElement).Translate = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="System.String"/> that represent the unit for this field
        /// </summary>
        public string Unit { get => internalBoolField.Unit; set => internalBoolField.Unit = value; }

        private readonly InlineFormBoolField internalBoolField;

        /// <summary>
        /// The same field instance goes to the base, which holds the bool value, and is also kept
        /// here for the members ValueHolder does not expose.
        /// </summary>
        public InlineFormBoolFieldWrapper(InlineFormBoolField internalBoolField) : base(internalBoolField)
        {
            // Unit reads and writes through this stored reference.
            this.internalBoolField = internalBoolField;
        }
    }
}
