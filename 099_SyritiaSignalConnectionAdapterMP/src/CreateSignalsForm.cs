/*
 * Shows a fixed-size dialog that asks for a base name and a comment, then creates soft-PLC
 * variables in the given collection. The OK handler passes the two texts to TryCreate, which gets
 * the names from GetNames and checks every one with VariableNameRules.Check before adding
 * anything, so no variable is added unless all names pass. Each created variable is also wrapped
 * in a signal in NewSignals. On failure the collected messages appear in the red label and the
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Forms;
using Syritia.SignalConnection.Adapter.MP.Properties;
using SYRITIALib;

namespace Syritia.SignalConnection.Adapter.MP
{
    /// <summary>
    /// Asks for the name and comment of the soft-PLC variables to create in a variables collection:
    /// one variable of the given name, or several numbered ones "name_1" ... "name_n".
    /// </summary>
    class CreateSignalsForm : Form
    {
        public CreateSignalsForm(Variables variables, int count, IecType dataType, string signalProviderSystemName)
        {
            if (variables == null)
                throw new ArgumentNullException(nameof(variables));
            this.variables = variables;
            // A count of zero or less is raised to 1, so the dialog always creates at least one
            // variable and GetNames never returns an empty list.
            this.count = Math.Max(1, count);
            this.dataType = dataType;
            this.signalProviderSystemName = signalProviderSystemName;
            NewSignals = new List<IIOSignal>();

            // The title is chosen from the raised count, so a count of 0 also gets the
            // single-variable title.
            Text = this.count == 1 ? Resources.CreateSingleMPVariable : Resources.CreateMultipleMPVariables;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(360, 150);
            nameBox = new TextBox { Left = 12, Top = 12, Width = 336 };
            commentBox = new TextBox { Left = 12, Top = 44, Width = 336 };
            errorLabel = new Label { Left = 12, Top = 76, Width = 336, Height = 30, ForeColor = System.Drawing.Color.Red };
            var okButton = new Button { Text = "OK", Left = 192, Top = 114, Width = 75 };
            // Cancel closes through its DialogResult without running TryCreate, so NewSignals
            // stays empty.
            var cancelButton = new Button { Text = "Cancel", Left = 273, Top = 114, Width = 75, DialogResult = DialogResult.Cancel };
            okButton.Click += (sender, e) =>
            {
                var errors = new StringCollection();
                // Errors go into a fresh collection on each click, so the label shows only the
                // messages of the latest attempt.
                if (TryCreate(nameBox.Text, commentBox.Text, errors))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    var messages = new string[errors.Count];
                    // StringCollection is not an IEnumerable of strings, so it is copied to an
                    // array for string.Join, which puts one message on each line.
                    errors.CopyTo(messages, 0);
                    errorLabel.Text = string.Join(Environment.NewLine, messages);
                }
            };
            Controls.AddRange(new Control[] { nameBox, commentBox, errorLabel, okButton, cancelButton });
            // Enter triggers the same handler as a click on OK, and Escape acts as Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The signals of the variables created when the dialog was confirmed.
        /// </summary>
        public List<IIOSignal> NewSignals { get; private set; }

        /// <summary>
        /// The names the variables get for this base name.
        /// </summary>
        public IList<string> GetNames(string baseName)
        {
            // With count 3 and base "Motor" this gives "Motor_1", "Motor_2", "Motor_3"; with count
            // 1 it gives "Motor" unchanged. The invariant culture keeps the index digits
            // independent of the user's culture.
            var names = new List<string>(count);
            if (count == 1)
                names.Add(baseName);
            else
                for (var index = 1; index <= count; index++)
                    names.Add(string.Format(CultureInfo.InvariantCulture, "{0}_{1}", baseName, index));
            return names;
        }

        /// <summary>
        /// Checks every name first and creates the variables only when all of them are free.
        /// </summary>
        public bool TryCreate(string baseName, string comment, StringCollection errorMessages)
        {
            // A null base name stays null for a single variable but becomes "_1", "_2" … for
            // several, because Format writes null as empty.
            var names = GetNames(baseName == null ? null : baseName.Trim());
            var valid = true;
            foreach (var name in names)
                valid &= VariableNameRules.Check(name, variables, errorMessages);
            if (valid == false)
                return false;
            // The type name is the IecType member name in upper case.
            var typeName = dataType.ToString().ToUpperInvariant();
            foreach (var name in names)
            {
                var variable = variables.Add(name, typeName);
                // A null comment is stored as an empty string.
                variable.Comment = comment ?? string.Empty;
                // The signal's full name is the collection's logical name, a slash and the name
                // the collection reports, e.g. "L" and "Motor_1" give "L/Motor_1".
                NewSignals.Add(new IOSignal(variable.Name, variables.LogicalName + "/" + variable.Name, variable.Comment,
                    dataType, signalProviderSystemName));
            }
            return true;
        }

        readonly Variables variables;
        readonly int count;
        readonly IecType dataType;
        readonly string signalProviderSystemName;
        readonly TextBox nameBox;
        readonly TextBox commentBox;
        readonly Label errorLabel;
    }
}
