/*
 * Exposes an InlineFormRealField through IRealField. The value, enable state and change events
 * come from ValueHolder<double>, while range, step and unit read and write straight through to the
 * wrapped field, so the wrapper keeps no copies of its own.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class InlineFormRealFieldWrapper : ValueHolder<double>, IRealField
    {
        private readonly InlineFormRealField internalRealField;

        public InlineFormRealFieldWrapper(InlineFormRealField internalRealField) : base(internalRealField)
        {
            this.internalRealField = internalRealField;
        }

        /// <summary>
        /// Maps to the wrapped field's Max; setting it here does not adjust Value or Minimum.
        /// </summary>
        public double Maximum
        {
            get
            {
                return internalRealField.Max;
            }

            set
            {
                internalRealField.Max = value;
            }
        }

        public double Minimum
        {
            get
            {
                return internalRealField.Min;
            }

            set
            {
                internalRealField.Min = value;
            }
        }

        public double Step
        {
            get
            {
                return internalRealField.Step;
            }

            set
            {
                internalRealField.Step = value;
            }
        }

        public string Unit
        {
            get
            {
                return internalRealField.Unit;
            }

            set
            {
                internalRealField.Unit = value;
            }
        }
    }
}
