using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// A texbox with validation
    /// </summary>
    public class ValidationTextBox : TextBox
    {
        /// <summary>
        /// The error provider
        /// </summary>
        private ErrorProvider errorProvider;

        /// <summary>
        /// All validation delegates
        /// </summary>
        private readonly List<ValidationDelegate> validators = new List<ValidationDelegate>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationTextBox"/> class.
        /// </summary>
        public ValidationTextBox()
        {
        }

        /// <summary>
        /// Sets the error provider
        /// </summary>
        /// <param name="errorProvider">The instance</param>
        public void SetErrorProvider(ErrorProvider errorProvider)
        {
            this.errorProvider = errorProvider;
            // Re-validates the current text at once, so the error icon and IsContentValid match
            // the text from the start.
            UpdateErrorProvider();
        }

        /// <summary>
        /// Adds a validator
        /// </summary>
        /// <param name="validator">The validator</param>
        public void AddValidator(ValidationDelegate validator)
        {
            // Validators run in the order added, and the first error stops the rest.
            validators.Add(validator);
            UpdateErrorProvider();
        }

        /// <summary>
        /// Clears the validators
        /// </summary>
        public void ClearValidators()
        {
            validators.Clear();

            if (errorProvider == null)
            {
                return;
            }

            // Clears the icon but leaves IsContentValid at its last value.
            errorProvider.SetError(this, "");
        }

        /// <summary>
        /// Gets/Sets if text is valid
        /// </summary>
        public bool IsContentValid { get; set; }

        /// <summary>
        /// Called when the text changed
        /// </summary>
        /// <param name="e">Arguments</param>
        protected override void OnTextChanged(EventArgs e)
        {
            // In the designer TextChanged is never raised.
            if (DesignMode)
            {
                return;
            }

            // Validation must run first because the next check reads its result.
            UpdateErrorProvider();

            // TextChanged subscribers only ever see text that passed every validator.
            if (IsContentValid)
            {
                // Only call method if text is not changed yet
                base.OnTextChanged(e);
            }
        }

        /// <summary>
        /// Updates the error provider
        /// </summary>
        private void UpdateErrorProvider()
        {
            // Without an error provider IsContentValid keeps its value, false by default, so
            // TextChanged is suppressed until SetErrorProvider is called.
            if (errorProvider == null)
            {
                return;
            }

            // Reads Text once so every validator checks the same string.
            string text = this.Text;
            foreach (ValidationDelegate v in validators)
            {
                string error = v(text);
                if (error != null)
                {
                    errorProvider.SetError(this, error);
                    IsContentValid = false;
                    return;
                }
            }

            errorProvider.SetError(this, "");
            IsContentValid = true;
        }
    }
}
