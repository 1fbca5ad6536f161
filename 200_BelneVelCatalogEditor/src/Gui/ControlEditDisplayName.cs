/*
 * Wraps one validating text box and a label, and forwards its text through Text2 and its change
 * events through TextChanged2, so a host works with the inner box without reaching into it.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui
{
    public partial class ControlEditDisplayName : UserControl
    {
        public ControlEditDisplayName()
        {
            InitializeComponent();
            // Runs after InitializeComponent because tb and errorProvider exist only once it has
            // built them.
            tb.AddValidator(ValidationHelper.ValidateTextBox);
            tb.SetErrorProvider(errorProvider);
        }

        public string Text2
        {
            get { return tb.Text; }
            set { tb.Text = value; }
        }

        public event EventHandler TextChanged2
        {
            add { this.tb.TextChanged += value; }
            remove { this.tb.TextChanged -= value; }
        }
    }
}
