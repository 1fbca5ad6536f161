/*
 * Edits soft-PLC variables found through a signal provider. The constructor resolves each signal's
 * full name with GetVariable; a missing variable is added to the caller's messages and left out,
 * so the dialog works only on the variables it found. The name box is editable and prefilled only
 * when exactly one variable was found. On OK, TryApply gets the name, or null when the box is
 * disabled, together with the comment. On success the dialog closes with OK and ChangedSignals
 * holds a rebuilt signal for each variable; otherwise the messages appear in the red label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Forms;
using Syritia.SignalConnection.Adapter.MP.Properties;
using SYRITIALib;

namespace Syritia.SignalConnection.Adapter.MP
{
    /// <summary>
    /// Edits soft-PLC variables: the name of a single one, the comment of one or several. The
    /// variables are looked up when the form is built; a missing one is reported to the caller.
    /// </summary>
    class EditSignalsForm : Form
    {
        public EditSignalsForm(ReadOnlyCollection<IIOSignal> signals, SignalProvider signalProvider,
            StringCollection errorMessages, string signalProviderSystemName)
        {
            if (signals == null)
                throw new ArgumentNullException(nameof(signals));
            if (signalProvider == null)
                throw new ArgumentNullException(nameof(signalProvider));
            this.signalProviderSystemName = signalProviderSystemName;
            ChangedSignals = new List<IIOSignal>();
            foreach (var signal in signals)
            {
                var variable = signalProvider.GetVariable(signal.FullName);
                // The missing variable is reported and skipped, so editing continues on the rest.
                if (variable == null)
                    errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariableNotFound, signal.FullName));
                else
                    this.variables.Add(variable);
            }

            // The title follows the number of requested signals, not the number found, so it can
            // say "single" while no variable was found.
            Text = signals.Count == 1 ? Resources.EditSingleMPVariable : Resources.EditMultipleMPVariables;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(360, 150);
            // Renaming is allowed only for exactly one variable, because one new name cannot go to
            // several variables of the same collection.
            nameBox = new TextBox { Left = 12, Top = 12, Width = 336, Enabled = this.variables.Count == 1 };
            commentBox = new TextBox { Left = 12, Top = 44, Width = 336 };
            // With several variables the comment box starts empty, and whatever is confirmed
            // replaces every comment.
            if (this.variables.Count == 1)
            {
                nameBox.Text = this.variables[0].Name;
                commentBox.Text = this.variables[0].Comment;
            }
            errorLabel = new Label { Left = 12, Top = 76, Width = 336, Height = 30, ForeColor = System.Drawing.Color.Red };
            var okButton = new Button { Text = "OK", Left = 192, Top = 114, Width = 75 };
            var cancelButton = new Button { Text = "Cancel", Left = 273, Top = 114, Width = 75, DialogResult = DialogResult.Cancel };
            okButton.Click += (sender, e) =>
            {
                var errors = new StringCollection();
                // A disabled name box passes null, which TryApply reads as "do not rename".
                // TextBox.Text is never null, so from the dialog an empty comment box clears the
                // comments.
                if (TryApply(nameBox.Enabled ? nameBox.Text : null, commentBox.Text, errors))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    var messages = new string[errors.Count];
                    errors.CopyTo(messages, 0);
                    errorLabel.Text = string.Join(Environment.NewLine, messages);
                }
            };
            Controls.AddRange(new Control[] { nameBox, commentBox, errorLabel, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The signals of the variables changed when the dialog was confirmed.
        /// </summary>
        public List<IIOSignal> ChangedSignals { get; private set; }

        /// <summary>
        /// Renames the single variable (when a new name is given) and sets the comment of all;
        /// a name taken by another variable of the collection is refused.
        /// </summary>
        public bool TryApply(string newName, string comment, StringCollection errorMessages)
        {
            // The new name is used only with exactly one variable; in every other case the method
            // skips straight to setting the comments.
            if (newName != null && variables.Count == 1)
            {
                newName = newName.Trim();
                var variable = variables[0];
                // The name rules run only when the name really changes, ignoring case, so a
                // case-only rename such as "Motor" to "MOTOR" is applied without a check.
                if (string.Compare(variable.Name, newName, true, CultureInfo.InvariantCulture) != 0)
                {
                    var rules = new StringCollection();
                    if (VariableNameRules.Check(newName, variable.Parent, rules) == false)
                    {
                        // When the name already exists in the parent collection, each rule message
                        // is replaced by the not-unique message, so that text appears once for
                        // every message Check produced.
                        foreach (var message in rules)
                            errorMessages.Add(VariableNameRules.Exists(variable.Parent, newName)
                                ? string.Format(CultureInfo.CurrentUICulture, Resources.VariableNameNotUnique, newName)
                                : message);
                        return false;
                    }
                }
                // The trimmed name is written even when it matches the old one apart from case.
                variable.Name = newName;
            }
            foreach (var variable in variables)
            {
                // A null comment leaves every comment as it was.
                if (comment != null)
                    variable.Comment = comment;
                var logicalName = variable.Parent.LogicalName;
                // The signal is rebuilt from the variable's current name, comment and data type,
                // so a rename shows up in both the name and the full name.
                ChangedSignals.Add(new IOSignal(variable.Name, logicalName + "/" + variable.Name, variable.Comment,
                    variable.DataType, signalProviderSystemName));
            }
            return true;
        }

        /// <summary>
        /// Filled once in the constructor with the variables found, in the order of the signals.
        /// </summary>
        readonly List<Variable> variables = new List<Variable>();
        readonly string signalProviderSystemName;
        readonly TextBox nameBox;
        readonly TextBox commentBox;
        readonly Label errorLabel;
    }
}
