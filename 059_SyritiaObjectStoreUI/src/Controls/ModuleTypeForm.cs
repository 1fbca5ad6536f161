/*
 * Displays one module type as its name and version in a single label, refreshed whenever
 * ModuleType is assigned. The Close button's OK result and AcceptButton let a modal ShowDialog end
 * by a click or by Enter.
 */
using System;
using System.Windows.Forms;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Controls
{
    /// <summary>
    /// Shows the name and version of a module type.
    /// </summary>
    internal class ModuleTypeForm : Form
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill };
        private IModuleType moduleType;

        public ModuleTypeForm()
        {
            this.Text = "Module Type";
            this.Size = new System.Drawing.Size(300, 120);
            Button close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            this.Controls.Add(this.label);
            this.Controls.Add(close);
            this.AcceptButton = close;
        }

        public IModuleType ModuleType
        {
            get { return this.moduleType; }
            set
            {
                this.moduleType = value;
                // A null value clears the label; otherwise name and version are joined with one
                // space, so a name Pump with version 3 shows "Pump 3".
                this.label.Text = value == null ? string.Empty : value.Name + " " + Convert.ToString(value.Version);
            }
        }
    }
}
