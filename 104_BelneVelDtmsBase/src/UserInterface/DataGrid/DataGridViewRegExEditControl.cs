/*
 * Editing control the grid hosts inside a regex cell. It is a RegExTextBox that also implements
 * IDataGridViewEditingControl: it reports text edits to the grid, leaves row-navigation keys to
 * the grid, and uses its Text as the formatted value.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface.DataGrid
{
    // This class is used to override functionality on the control
    // that is hosted by the cell.
    [System.ComponentModel.ToolboxItem(false)]
    public class DataGridViewRegExEditControl : RegExTextBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Flags the value as changed and marks the grid's current cell dirty before the base call
        /// runs validation and raises TextChanged, so those handlers already see a dirty cell.
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            EditingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);

            base.OnTextChanged(e);
        }

        public int ColumnIndex { get; internal set; }



        // Implements the IDataGridViewEditingControl.
        // interface.
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            BackColor = dataGridViewCellStyle.BackColor;
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            Tag = dataGridViewCellStyle.Tag;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        /// <summary>
        /// The setter casts to string, so a non-string value throws InvalidCastException.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get => Text;
            set => Text = (string)value;
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        /// <summary>
        /// Modifier bits are masked off first, so Shift+Up counts as Up and goes to the grid. Every
        /// other key, including Left, Right, Home and End, stays with the text box.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Let the grid handle the keys listed.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.PageDown:
                case Keys.PageUp:
                    return false;

                default:
                    return true;
            }
        }

        public Cursor EditingPanelCursor => Cursor;



        public object GetEditingControlFormattedValue(
            DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// When selectAll is false, the caret and selection are left as they are.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
            {
                SelectAll();
            }
        }

        public bool RepositionEditingControlOnValueChange => false;
    }
}
