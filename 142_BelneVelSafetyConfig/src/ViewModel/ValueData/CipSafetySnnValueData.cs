using System;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A part of the CIP Safety SNN as entered by the user. The text follows the input method the
    /// user chose (formatted, hexadecimal or decimal).
    /// </summary>
    public abstract class CipSafetySnnValueData<T> : LocalValueData<T>
    {
        protected CipSafetySnnValueData(string id, T defaultValue, EventHandler<EventArgs> valueChanged)
            : base(id, defaultValue, valueChanged)
        {
            this.InputMethod = Common.CipSafetyHelpers.DefaultCipSafetyInputMethod;
        }

        /// <summary>
        /// The input method of the current text; setting it does not convert the text (see ChangeInputMethod).
        /// </summary>
        public CipSafetySnnInputMethod InputMethod { get; set; }

        /// <summary>
        /// Shows the current value in the new input method.
        /// </summary>
        public void ChangeInputMethod(CipSafetySnnInputMethod inputMethod)
        {
            bool changed = this.ValueHasChanged;
            this.Value = this.Convert(this.Value, this.InputMethod, inputMethod);
            this.ValueHasChanged = changed;
            this.InputMethod = inputMethod;
        }

        protected abstract T Convert(T value, CipSafetySnnInputMethod from, CipSafetySnnInputMethod to);
    }
}
