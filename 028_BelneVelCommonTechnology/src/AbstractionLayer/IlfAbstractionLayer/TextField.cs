/*
 * Wraps an inline form text field and adds input validation: setting InputPattern stores the
 * pattern on the field and also compiles it into a Regex, which IsValid tests the current Value
 * against.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;
using System.Text.RegularExpressions;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class TextField : ValueHolder<string>, IInlineFormTextField
    {
        private readonly InlineFormTextField internalTextField;
        private Regex validateRegex;
        
        public TextField(InlineFormTextField internalTextField) : base(internalTextField)
        {
            this.internalTextField = internalTextField;
        }

        public string InputPattern
        {
            get
            {
                return internalTextField.InputPattern;
            }

            set
            {
                internalTextField.InputPattern = value;
                // An invalid pattern makes this constructor throw after the field already holds
                // it; a null pattern throws ArgumentNullException.
                validateRegex = new Regex(value);
            }
        }

        public bool IsValid
        {
            get
            {
                // Every value counts as valid until a pattern is set; the match is not anchored,
                // so the pattern \d accepts "a1".
                return this.validateRegex == null ? true : this.validateRegex.IsMatch(Value);
            }
        }

        public int MaxLength
        {
            get
            {
                return this.internalTextField.MaxLength;
            }
            set
            {
                this.internalTextField.MaxLength = value;
            }
        }
        
    }
}
