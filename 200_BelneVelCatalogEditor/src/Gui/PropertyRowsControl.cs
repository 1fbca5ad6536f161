using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Base of the simple element editors: one row (label and field) per property of the edited view
    /// model. A field writes its value into the view model when it is left (check boxes and lists at
    /// once); a change of the view model reloads every field.
    /// </summary>
    public class PropertyRowsControl : UserControl
    {
        private readonly TableLayoutPanel table;
        private readonly List<Action> loaders = new List<Action>();
        private VMBase source;

        /// <summary>
        /// True while the fields are loaded from the view model, so their events write nothing back
        /// </summary>
        private bool update;

        public PropertyRowsControl()
        {
            this.table = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                ColumnCount = 2,
                Padding = new Padding(4),
            };
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.Controls.Add(this.table);
        }

        /// <summary>
        /// Adds a text row; the text is written when the field is left.
        /// </summary>
        protected TextBox AddTextRow(string label, Func<string> get, Action<string> set)
        {
            var box = new TextBox { Dock = DockStyle.Fill };
            box.Leave += (s, e) =>
            {
                if (!this.update && this.source != null && box.Text != (get() ?? string.Empty))
                {
                    set(box.Text);
                }
            };
            this.AddRow(label, box, () => box.Text = get() ?? string.Empty);
            return box;
        }

        /// <summary>
        /// Adds a number row; a text that is no number is refused (the field shows the value again).
        /// </summary>
        protected TextBox AddNumberRow(string label, Func<double> get, Action<double> set)
        {
            var box = new TextBox { Dock = DockStyle.Fill };
            box.Leave += (s, e) =>
            {
                if (this.update || this.source == null)
                {
                    return;
                }

                if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value))
                {
                    if (value != get())
                    {
                        set(value);
                    }
                }
                else
                {
                    this.LoadFields();
                }
            };
            this.AddRow(label, box, () => box.Text = get().ToString(CultureInfo.CurrentCulture));
            return box;
        }

        /// <summary>
        /// Adds a yes/no row.
        /// </summary>
        protected CheckBox AddCheckRow(string label, Func<bool> get, Action<bool> set)
        {
            var box = new CheckBox { Dock = DockStyle.Fill };
            box.CheckedChanged += (s, e) =>
            {
                if (!this.update && this.source != null && box.Checked != get())
                {
                    set(box.Checked);
                }
            };
            this.AddRow(label, box, () => box.Checked = get());
            return box;
        }

        /// <summary>
        /// Adds a row choosing one value of an enumeration.
        /// </summary>
        protected ComboBox AddEnumRow<T>(string label, Func<T> get, Action<T> set) where T : struct
        {
            var box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (var value in Enum.GetValues(typeof(T)))
            {
                box.Items.Add(value);
            }

            box.SelectedIndexChanged += (s, e) =>
            {
                if (!this.update && this.source != null && box.SelectedItem is T value && !value.Equals(get()))
                {
                    set(value);
                }
            };
            this.AddRow(label, box, () => box.SelectedItem = get());
            return box;
        }

        /// <summary>
        /// Adds a row holding any control.
        /// </summary>
        protected void AddRow(string label, Control field, Action load)
        {
            var row = this.table.RowCount++;
            this.table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            this.table.Controls.Add(field, 1, row);
            if (load != null)
            {
                this.loaders.Add(load);
            }
        }

        /// <summary>
        /// Sets the view model whose changes reload the fields (null: none).
        /// </summary>
        protected void SetSource(VMBase value)
        {
            if (this.source != null)
            {
                this.source.PropertyChanged -= this.OnSourcePropertyChanged;
            }

            this.source = value;

            if (this.source != null)
            {
                this.source.PropertyChanged += this.OnSourcePropertyChanged;
                this.LoadFields();
            }
        }

        /// <summary>
        /// Loads every field from the view model.
        /// </summary>
        protected void LoadFields()
        {
            this.update = true;
            try
            {
                foreach (var load in this.loaders)
                {
                    load();
                }
            }
            finally
            {
                this.update = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.SetSource(null);
            }

            base.Dispose(disposing);
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.LoadFields();
        }
    }
}
