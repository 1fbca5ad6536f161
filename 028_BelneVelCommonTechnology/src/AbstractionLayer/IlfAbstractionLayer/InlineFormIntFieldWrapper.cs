/*
 * Integer field wrapper that takes its value handling from ValueHolder<int>. It forwards Maximum,
 * Minimum, Step and Unit straight to the wrapped InlineFormIntField and stores none of them
 * itself. No check is made here, so a Minimum above Maximum is passed through exactly as given.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class InlineFormIntFieldWrapper : ValueHolder<int>, IIntField
    {
        /// <summary>
        /// Typed reference to the field given to the base, kept so the integer-specific members can
        /// be reached without a cast.
        /// </summary>
        private readonly InlineFormIntField internalIntField;

        public InlineFormIntFieldWrapper(InlineFormIntField internalIntField)
            : base(internalIntField)
        {
            this.internalIntField = internalIntField;
        }

        public int Maximum
        {
            get
            {
                return this.internalIntField.Max;
            }
            set
            {
                this.internalIntField.Max = value;
            }
        }

        public int Minimum
        {
            get
            {
                return this.internalIntField.Min;
            }
            set
            {
                this.internalIntField.Min = value;
            }
        }

        public int Step
        {
            get
            {
                return this.internalIntField.Step;
            }
            set
            {
                this.internalIntField.Step = value;
            }
        }

        public string Unit
        {
            get
            {
                return this.internalIntField.Unit;
            }
            set
            {
                this.internalIntField.Unit = value;
            }
        }
    }
}
