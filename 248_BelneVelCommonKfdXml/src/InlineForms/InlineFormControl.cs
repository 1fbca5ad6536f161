using System.Windows.Controls;
using BelneVel.Common.KfdXml.Model;
using BelneVel.Common.KfdXml.PopupBoxes;

namespace BelneVel.Common.KfdXml.InlineForms
{
    /// <summary>
    /// The WPF control showing an inline form.
    /// </summary>
    public class InlineFormControl : Control
    {
        public InlineFormControl(InlineForm inlineForm)
        {
            this.InlineForm = inlineForm;
        }

        public InlineForm InlineForm { get; }

        public InlineFormPopupKeyboardAdapter KeyboardAdapter { get; set; }

        /// <summary>Commits the value of a field still being edited.</summary>
        public void UpdatePendingInputs()
        {
            // Field editors bind their text to the model; pushing the focused editor's binding commits its input.
            var editor = System.Windows.Input.Keyboard.FocusedElement as TextBox;
            editor?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }
    }
}
