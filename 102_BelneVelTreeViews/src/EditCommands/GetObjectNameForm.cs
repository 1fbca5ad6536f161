/*
 * A modal dialog for entering an object name. OK is enabled only while the text is non-empty.
 * Closing with OK runs checks in order: no invalid file-name characters and a match of the name
 * pattern; then the optional NameValidationFunction; then no clash with ExistingNames. The first
 * check that fails cancels the close, selects the text and logs an error through Logger. Logger
 * and ExistingNames are used without null checks, so callers set them before the dialog can close
 * with OK.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.TreeViews.EditCommands
{
    /// <summary>
    /// This form lets the user enter a name for an object.
    /// </summary>  
    internal class GetObjectNameForm : Form
    {
        /// <summary>
        /// One letter, underscore or $, followed by up to 23 letters, digits, underscores or $, so
        /// 1 to 24 characters. "_a1" passes, while "1abc" and any 25-character name fail.
        /// </summary>
        private const string validName = "^(?<Name>[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23})$";

        private static readonly Regex validNameRegex = new Regex(validName, RegexOptions.Compiled);

        private IDomainObject hintObject;
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private TextBox textBoxName;

        public GetObjectNameForm()
        {
            InitializeComponent();
        }

        internal string EditMask { get; set; }

        internal IDomainObject HintObject
        {
            set
            {
                hintObject = value;
                if (hintObject == null)
                {
                    return;
                }

                // A null hint leaves the current icon unchanged.
                this.Icon = DefaultImageAttribute.GetValue(hintObject) as System.Drawing.Icon;
            }
        }

        internal string SelectedName
        {
            get { return textBoxName.Text; }
            set
            {
                textBoxName.Text = value;
                UpdateUIOnTextChanged();
            }
        }

        internal IEnumerable<string> ExistingNames { get; set; }

        /// <summary>
        /// Returns an error message key for a rejected name, which is logged with the name, or null
        /// to accept it.
        /// </summary>
        internal Func<string, string> NameValidationFunction { get; set; }

        internal MessageLogger Logger { get; set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                if (this.SelectedName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1 || !validNameRegex.IsMatch(this.SelectedName))
                {
                    e.Cancel = true;
                    this.textBoxName.Select();
                    this.textBoxName.SelectAll();
                    Logger.AddError("ErrorInavlidName", SelectedName);
                    return;
                }

                var result = NameValidationFunction?.Invoke(this.SelectedName);
                if (result != null)
                {
                    e.Cancel = true;
                    this.textBoxName.Select();
                    this.textBoxName.SelectAll();
                    Logger.AddError(result, SelectedName);
                    return;
                }

                foreach (var existingname in ExistingNames)
                {
                    // A name clashes if it equals an existing name, or that name without its
                    // extension, ignoring case. Entering "part1" clashes with "Part1.xml".
                    if (!string.Equals(existingname, SelectedName, StringComparison.InvariantCultureIgnoreCase) && !string.Equals(Path.GetFileNameWithoutExtension(existingname),
                        SelectedName, StringComparison.InvariantCultureIgnoreCase)) continue;
                    e.Cancel = true;
                    textBoxName.Select();
                    textBoxName.SelectAll();
                    Logger.AddError("ErrorObjectWithSameName", SelectedName);
                    return;
                }
            }

            // Reached only when no check cancelled the close.
            base.OnClosing(e);
        }

        private void OnTextBoxNameTextChanged(object sender, EventArgs e)
        {
            UpdateUIOnTextChanged();
        }

        private void UpdateUIOnTextChanged()
        {
            this.buttonOK.Enabled = !string.IsNullOrEmpty(this.SelectedName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GetObjectNameForm));
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.textBoxName = new TextBox();
            this.SuspendLayout();
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.textBoxName.AccessibleDescription = null;
            this.textBoxName.AccessibleName = null;
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.BackgroundImage = null;
            this.textBoxName.Font = null;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new EventHandler(this.OnTextBoxNameTextChanged);
            this.AcceptButton = this.buttonOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Font = null;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetObjectNameForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
