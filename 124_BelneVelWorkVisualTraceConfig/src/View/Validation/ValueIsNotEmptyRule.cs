namespace BelneVel.WorkVisual.Trace.Config.View.Validation
{
    using System.Globalization;
    using System.Windows.Controls;

    using BelneVel.Controls.Validation;

    /// <summary>
    /// Rule checking if a string value inside a bound textbox is not an empty string
    /// <remarks>
    /// The textbox should have binding values setting <code>UpdateSourceTrigger</code> to <code>PropertyChanged</code> and <code>ValidatesOnDataErrors</code> to true to perform best.
    /// </remarks>
    /// </summary>
    public class ValueIsNotEmptyRule : ValidationRule
    {
        #region private members

        private string errorMessage = string.Empty;

        #endregion

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }

        #region ValidationRule overrides

        /// <summary>
        /// Only string values are checked. Null and non-string values pass, while whitespace-only
        /// text fails like an empty one; "   " fails.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            object resultValue = ValidationHelper.GetBoundValue(value);

            string strValue = resultValue as string;
            if ((strValue != null) && (strValue.Trim() == string.Empty))
            {
                // If no error message was set, the failed result carries an empty message.
                return new ValidationResult(false, this.ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }

        #endregion
    }
}
