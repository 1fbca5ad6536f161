/*
 * Text box that keeps an IsTextValid flag up to date. It recomputes the flag whenever the text,
 * the Regex or the validation callback changes and when the control validates, and raises
 * OnIsTextValidChanged only when the flag actually flips.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface.DataGrid
{
    [System.ComponentModel.ToolboxItem(false)]
    public class RegExTextBox : TextBox
    {
        private Func<TextBox, bool> validationCallback;
        private Regex regex;

        public Func<TextBox, bool> ValidationCallback
        {
            get => validationCallback;
            set
            {
                if (validationCallback != value)
                {
                    validationCallback = value;
                    Validate();
                }
            }
        }

        public Regex Regex
        {
            get => regex;
            set
            {
                if (regex != value)
                {
                    regex = value;
                    Validate();
                }
            }
        }

        /// <summary>
        /// IsMatch succeeds on a match anywhere in the text unless the pattern is anchored, so
        /// "\d+" accepts "a1". The callback runs only when the regex passed or none is set, and
        /// with neither set the text is valid.
        /// </summary>
        public void Validate()
        {
            var valid = true;

            if (regex != null)
            {
                valid = Regex.IsMatch(Text);
            }

            if (ValidationCallback != null &&
                valid)
            {
                valid &= ValidationCallback(this);
            }

            IsTextValid = valid;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            Validate();

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Refreshes IsTextValid when the control validates, but does not set e.Cancel, so invalid
        /// text does not keep the focus.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            Validate();

            base.OnValidating(e);
        }

        /// <summary>
        /// Starts as true, so a first Validate that finds valid text raises no event.
        /// </summary>
        private bool isTextValid = true;
        public bool IsTextValid
        {
            get => isTextValid;
            set
            {
                if (isTextValid != value)
                {
                    isTextValid = value;
                    OnIsTextValidChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }
        public event EventHandler OnIsTextValidChanged;
    }
}
