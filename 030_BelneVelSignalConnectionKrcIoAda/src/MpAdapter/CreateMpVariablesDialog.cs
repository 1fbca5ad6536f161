/*
 * Shows a fixed-size dialog with a name box prefilled with "Var" and OK and Cancel buttons. OK has
 * no DialogResult of its own, so pressing it runs OkClick, which creates the variables in the
 * group and only then sets DialogResult.OK to close the form. A caller reads NewVariables after
 * ShowDialog returns OK; on Cancel nothing is created and the list stays empty.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.SignalConnection;
    using SYRITIALib;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

    /// <summary>
    /// Asks for the base name of new PLC variables and creates them in a variables group of the open PLC project:
    /// one variable per signal to connect, of the signals' data type, named base name + running number (the base
    /// name alone for a single variable).
    /// </summary>
    internal class CreateMpVariablesDialog : Form
    {
        private readonly VariablesGroupNode group;
        private readonly int count;
        private readonly IecType type;
        private readonly TextBox nameInput;

        public CreateMpVariablesDialog(ICommonResourceService2 resourceService, VariablesGroupNode group, int count, IecType type)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            this.group = group;
            // A count of 0 or below is raised to 1, so one variable named with the plain base name
            // is still made.
            this.count = Math.Max(1, count);
            this.type = type;
            this.NewVariables = new List<IIOSignal>();

            // The title falls back to the group's display name when there is no resource service
            // or it returns null for the key.
            this.Text = (resourceService != null ? resourceService.GetString("Multiprog.CreateVariables") : null) ?? group.DisplayName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.nameInput = new TextBox { Left = 10, Top = 10, Width = 280, Text = "Var" };
            // Without a DialogResult the form stays open while OkClick checks the name, so an
            // empty name keeps the dialog up.
            var ok = new Button { Text = "OK", Left = 130, Top = 45 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 215, Top = 45 };
            ok.Click += this.OkClick;
            this.Controls.AddRange(new Control[] { this.nameInput, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>The variables created (those the group shows).</summary>
        public List<IIOSignal> NewVariables { get; private set; }

        /// <summary>The names of the variables to create for a base name.</summary>
        public static IList<string> GetNames(string baseName, int count)
        {
            var names = new List<string>();
            // With count 3 and base name "Var" the names are Var1, Var2 and Var3; with count 1 the
            // name is just Var.
            if (count <= 1)
            {
                names.Add(baseName);
                return names;
            }

            for (var i = 1; i <= count; i++)
            {
                names.Add(baseName + i.ToString(CultureInfo.InvariantCulture));
            }

            return names;
        }

        private void OkClick(object sender, EventArgs e)
        {
            var baseName = this.nameInput.Text.Trim();
            // A name that is empty or only whitespace does nothing and leaves the dialog open.
            if (baseName.Length == 0)
            {
                return;
            }

            // An Unknown type falls back to Bool, and the enum name is upper-cased, so Bool gives
            // "BOOL".
            var dataType = (this.type == IecType.Unknown ? IecType.Bool : this.type).ToString().ToUpperInvariant();
            foreach (var name in GetNames(baseName, this.count))
            {
                var variable = this.group.CreateVariable(name, dataType, default(SyritiaVariableBlockType), string.Empty, string.Empty, false);
                // A null result is skipped, so NewVariables can hold fewer entries than count.
                if (variable != null)
                {
                    this.NewVariables.Add(variable);
                }
            }

            // The dialog closes with OK even when no variable was created.
            this.DialogResult = DialogResult.OK;
        }
    }
}
