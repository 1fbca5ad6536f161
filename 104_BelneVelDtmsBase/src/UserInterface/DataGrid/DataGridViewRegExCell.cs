/*
 * Text-box cell whose editing control checks typed text against a Regex and an optional callback.
 * When an edit starts, the cell gives its Regex and column index to the grid's editing control and
 * listens to it, passing on text changes and validation requests with itself as the argument. When
 * the edit ends it unhooks again.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface.DataGrid
{
    public class DataGridViewRegExCell : DataGridViewTextBoxCell
    {
        public DataGridViewRegExEditControl Control { get; private set; }

        public override void InitializeEditingControl(
            int rowIndex,
            object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The grid reuses one editing control across cells, so it is set up again for each
            // edit, and EditType makes it the type this cast expects. Assigning Regex and adding
            // to ValidationCallback both go through RegExTextBox setters that revalidate at once.
            Control = (DataGridViewRegExEditControl)DataGridView.EditingControl;
            Control.ColumnIndex = ColumnIndex;
            Control.Regex = Regex;
            Control.TextChanged += ControlTextChanged;
            Control.ValidationCallback += ControlValidationCallback;

            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }
        public override void DetachEditingControl()
        {
            // Undoes each hook added in InitializeEditingControl, so a later edit of another cell
            // does not report to this one.
            Control.Regex = null;
            Control.TextChanged -= ControlTextChanged;
            Control.ValidationCallback -= ControlValidationCallback;

            base.DetachEditingControl();
        }

        /// <summary>
        /// With no callback set, the text counts as valid.
        /// </summary>
        private bool ControlValidationCallback(TextBox sender)
        {
            if (ValidationCallback == null)
            {
                return true;
            }

            return ValidationCallback(this);
        }

        private void ControlTextChanged(object sender, System.EventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }
        public event System.EventHandler TextChanged;

        public System.Func<DataGridViewRegExCell, bool> ValidationCallback { get; set; }
        public Regex Regex { get; internal set; }
        public override System.Type EditType => typeof(DataGridViewRegExEditControl);
        public override System.Type ValueType => typeof(string);
        public override object DefaultNewRowValue => string.Empty;

        /// <summary>
        /// The base clone does not know these added members, so Regex, the TextChanged subscribers
        /// and the callback are copied by reference. Rows created from the column's template
        /// therefore stay wired the same way.
        /// </summary>
        public override object Clone()
        {
            var control = (DataGridViewRegExCell)base.Clone();
            control.Regex = Regex;
            control.TextChanged = TextChanged;
            control.ValidationCallback = ValidationCallback;

            return control;
        }
    }
}
