/*
 * String-valued list field wrapper. It keeps no typed field of its own and instead casts
 * InternalElement to InlineFormListField on every TranslateContent read or write.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class InlineFormListFieldWrapper : ValueHolder<string>, IInlineFormListField
    {
        public InlineFormListFieldWrapper(InlineFormListField internalListField)
            : base(internalListField)
        {
        }

        public bool TranslateContent
        {
            get
            {
                // TranslateContent maps directly to the list field's TranslateValues flag.
                return ((InlineFormListField)InternalElement).TranslateValues;
            }
            set
            {
                ((InlineFormListField)InternalElement).TranslateValues = value;
            }
        }
    }
}
