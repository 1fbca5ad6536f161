/*
 * Shows CoE dictionary entries in a read-only three-column grid (index, name, value) with an
 * update button under it, and implements IDtmControl so a DTM page can host it. Callers on any
 * thread push entries through Set. Set marshals to the UI thread, finds or adds the row for the
 * index key, and marks new or changed values in dark blue. A single background thread turns every
 * value back to black five seconds later, taking the same grid lock as Set. Clear empties the
 * grid, and UpdateLocalizedStrings needs Owner to be set before it runs.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface
{
    using BelneVel.Dtms.Base;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Base.Interfaces;
    using BelneVel.Dtms.Base.UserInterface;
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    internal class CoEDictionary : UserControl, IDtmControl, IOwnedByDtm
    {
        private readonly DataGridView DataGrid;
        internal readonly Button UpdateButton;
        /// <summary>
        /// Holds the pending color-reset thread. It stays non-null from its start until its loop
        /// ends, so at most one reset is pending, and every change made in that window is reset by
        /// it.
        /// </summary>
        private Thread ResetColorsThread;

        public CoEDictionary()
        {
            var ecatIndex = new DataGridViewTextBoxColumn
                            {
                                Name = "ecat_CoEIndex",
                                ReadOnly = true
                            };
            var ecatCoeValue = new DataGridViewTextBoxColumn
                               {
                                   Name = "ecat_CoEValue",
                                   AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                                   ReadOnly = true
                               };
            var ecatCoeName = new DataGridViewTextBoxColumn
                              {
                                  Name = "ecat_CoEName",
                                  ReadOnly = true
                              };

            // The grid fills the control except for a strip at the bottom. Its height leaves room
            // for the button plus 8 pixels, and the button sits 4 pixels below the grid, which
            // leaves 4 pixels under the button.
            DataGrid = new DataGridView
                       {
                           Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                           Left = 0,
                           Top = 0,
                           Width = ClientSize.Width,
                           Height = ClientSize.Height - DtmUserInterfaceBase.DefaultButtonSize.Height - 8,
                           AllowUserToAddRows = false,
                           AllowUserToDeleteRows = false,
                           AllowUserToResizeRows = false,
                           AllowUserToOrderColumns = false
                       };
            // DoubleBuffered is protected on DataGridView, so it is switched on for this grid
            // instance through reflection.
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DataGrid, true, null);
            // Columns are added in this order so that cell 0 holds the key, cell 1 the name and
            // cell 2 the value, and Set relies on these positions.
            DataGrid.Columns.Add(ecatIndex);
            DataGrid.Columns.Add(ecatCoeName);
            DataGrid.Columns.Add(ecatCoeValue);
            UpdateButton = new Button
                           {
                               Name = "ecat_Update",
                               Top = DataGrid.Bottom + 4,
                               Left = ClientSize.Width - DtmUserInterfaceBase.DefaultButtonSize.Width - 4,
                               Size = DtmUserInterfaceBase.DefaultButtonSize,
                               Anchor = AnchorStyles.Bottom | AnchorStyles.Right
                           };

            Controls.Add(DataGrid);
            Controls.Add(UpdateButton);
            DoubleBuffered = true;
        }

        public void Clear()
        {
            DataGrid.Rows.Clear();
        }

        public void SetButtonEnabled(bool value)
        {
            if (InvokeRequired)
            {
                // Re-enters the same method on the UI thread and returns, so the lines below run
                // only on the thread that owns the control.
                Invoke(new Action<bool>(SetButtonEnabled), value);
                return;
            }
            UpdateButton.Enabled = value;
        }

        public void Set(int index, int subIndex, string name, string value, string toolTip)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int, int, string, string, string>(Set), index, subIndex, name, value, toolTip);
                return;
            }
            // Shares the grid lock with the reset thread, so its color loop does not run while a
            // row is being added or updated.
            lock (DataGrid)
            {
                // A negative subIndex means the entry has no subindex. The index is written as
                // uppercase hex without padding: index 0x1A00 with subIndex 2 gives "0x1A00:2",
                // and with subIndex -1 it gives "0x1A00".
                string key = subIndex < 0
                                 ? $"0x{index:X}"
                                 : $"0x{index:X}:{subIndex}";
                DataGridViewRow dataGridRow = null;

                // Linear search by key text; only the first matching row is used.
                foreach (DataGridViewRow row in DataGrid.Rows)
                {
                    if (row.Cells[0].Value.ToString() == key)
                    {
                        dataGridRow = row;
                        break;
                    }
                }
                // A new row counts as modified, so its value is written below without being
                // compared to the still empty cell.
                bool anyModifications = dataGridRow == null;
                if (dataGridRow == null)
                {
                    dataGridRow = DataGrid.Rows[DataGrid.Rows.Add()];
                    // Key, name, background colors and tooltips are set only when the row is
                    // created. Later calls for the same key change only the value cell, so a
                    // different name or tooltip passed later is not shown.
                    dataGridRow.Cells[0].Style.BackColor = Color.LightGray;
                    dataGridRow.Cells[0].Value = key;
                    dataGridRow.Cells[1].Value = name;
                    dataGridRow.Cells[1].Style.BackColor = Color.LightGray;
                    dataGridRow.Cells[2].Style.BackColor = Color.LightGray;
                    dataGridRow.Cells[0].ToolTipText = toolTip;
                    dataGridRow.Cells[1].ToolTipText = toolTip;
                    dataGridRow.Cells[2].ToolTipText = toolTip;
                }
                if (anyModifications || dataGridRow.Cells[2].Value.ToString() != value)
                {
                    dataGridRow.Cells[2].Value = value;
                    dataGridRow.Cells[2].Style.ForeColor = Color.DarkBlue;
                }
                // Starts a reset only when none is pending. For example, values changed at 0 s and
                // at 3 s both turn black at about 5 s, when the first thread wakes.
                if (ResetColorsThread == null)
                {
                    ResetColorsThread = new Thread(delegate()
                                             {
                                                 Thread.Sleep(5000);
                                                 lock (DataGrid)
                                                 {
                                                     foreach (DataGridViewRow row in DataGrid.Rows)
                                                     {
                                                         row.Cells[2].Style.ForeColor = Color.Black;
                                                     }
                                                 }
                                                 // Clearing the field after the loop lets the next
                                                 // Set start a new reset.
                                                 ResetColorsThread = null;
                                             });
                    ResetColorsThread.Start();
                }
            }
        }

        #region IDtmControl Members

        /// <summary>
        /// The control edits nothing: it never reports modifications, is always valid, and Apply
        /// and SetReference do nothing.
        /// </summary>
        public bool Modified
        {
            get { return false; }
        }

        public event EventHandler OnModifiedChanged;

        public bool IsValid
        {
            get { return true; }
        }

        public event EventHandler OnIsValidChanged;

        public void Apply()
        {
        }

        public void SetReference(object instance, PropertyInfo property)
        {
        }

        public event EventHandler OnChanged;

        public void UpdateLocalizedStrings()
        {
            foreach (DataGridViewColumn column in DataGrid.Columns)
            {
                // Column names double as the resource keys for their header texts.
                column.HeaderText = Owner.GetLocalizedString(column.Name);
            }

            UpdateButton.UpdateLocalizedCaption(Owner);
        }

        public string DtmName { get; set; }
        public string DtmToolTip { get; set; }
        public string DtmUnit { get; set; }
        public IDtmBase Owner { get; set; }

        bool IDtmControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        #endregion
    }
}
