namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a dialog to select the template to use for generating the motion program.
    /// </summary>
    public partial class SelectMpTemplateDialog : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectMpTemplateDialog"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="list"/> is <see langword="null" />.
        /// </exception>
        private SelectMpTemplateDialog(IEnumerable<string> list, string proconosVersion, string controllerType)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            this.InitializeComponent();

            foreach (var line in list)
            {
                this.lstTemplates.Items.Add(line);

                //Version Prefix
                if (!string.IsNullOrEmpty(proconosVersion) && !string.IsNullOrEmpty(controllerType))
                {
                    // Underscores become dots so a name ending in "_4_0" can be compared with
                    // version text such as "4.0".
                    var cleanedLine = line.Replace('_', '.');
                    bool containcontrollerType = cleanedLine.Contains(controllerType.TrimStart('V'));
                    if (!containcontrollerType)
                    {
                        // Fallback for a longer controller type: compare only its first four
                        // characters, e.g. "V8.5.7" gives "8.5.".
                        var trimmedControllerType = controllerType.TrimStart('V');
                        containcontrollerType = cleanedLine.Contains(trimmedControllerType.Substring(0, Math.Min(4, trimmedControllerType.Length)));
                    }

                    bool is40Version = cleanedLine.EndsWith("4.0") || cleanedLine.EndsWith("3.3");

                    // Number of leading version characters a template name must end with: 5 when
                    // the version is longer than 4 characters and the template is not a 4.0 or 3.3
                    // one, else 3 when it is longer than 2, else 0, which never matches. E.g.
                    // version "4.0.12" against a 4.0 template compares "4.0".
                    int strLen = proconosVersion.Length > 4 && is40Version == false ? 5 :
                                    proconosVersion.Length > 2 ? 3 : 0;

                    bool isCorrectVersion = strLen > 0 ? cleanedLine.EndsWith(proconosVersion.Substring(0, strLen)) : false;

                    // Each matching name replaces the selection, so the last match in the list
                    // wins; a non-matching name keeps whatever was selected before.
                    this.lstTemplates.SelectedItem =
                        isCorrectVersion && containcontrollerType ? line : this.lstTemplates.SelectedItem;
                }
                else
                {
                    // Without both version and controller type, the last item added ends up
                    // selected.
                    this.lstTemplates.SelectedIndex = this.lstTemplates.Items.Count > 0 ? this.lstTemplates.Items.Count - 1 : this.lstTemplates.SelectedIndex;
                }
            }

            // Needed after the loop: if nothing was selected, SelectedIndexChanged never fired,
            // and OK must start disabled.
            this.EnDisable();
        }

        /// <summary>
        /// Gets the name of the selected template file. The name is <see langword="null" /> if the user didn't select a template.
        /// </summary>
        /// <value>The name of the selected template. <see langword="null" /> if no template was selected.</value>
        public string SelectedTemplate
        {
            get
            {
                if (this.lstTemplates.SelectedItems.Count == 0)
                {
                    return null;
                }

                return this.lstTemplates.SelectedItem as string;
            }
        }

        /// <summary>
        /// Opens the dialog to ask the user which template to use.
        /// </summary>
        /// <param name="templatePath">The path where to look for template files. Cannot be <see langword="null" /> or empty.</param>
        /// <param name="proconosVersion">The version of PROS\Config\Proconos, may contain letters.</param>
        /// <param name="controllerType">The version of Controlller: V8</param>
        /// <param name="selectedTemplate">If the user chose OK returns the fully qualified name of the selected template; otherwise <see langword="null" /> is returned.</param>
        /// <returns>The dialog result</returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more arguments are <see langword="null" /> or empty.
        /// </exception>
        public static DialogResult ShowDialog(string templatePath, string proconosVersion, string controllerType, out string selectedTemplate)
        {
            return ShowDialog(null, templatePath, proconosVersion, controllerType, out selectedTemplate);
        }

        /// <summary>
        /// Opens the dialog to ask the user which template to use.
        /// </summary>
        /// <param name="owner">The owner of this dialog. Can be <see langword="null" />.</param>
        /// <param name="templatePath">The path where to look for template files. Cannot be <see langword="null" /> or empty.</param>
        /// <param name="proconosVersion">The version of PROS\Config\Proconos, may contain letters.</param>
        /// <param name="controllerType">The version of Controlller: V8</param>
        /// <param name="selectedTemplate">If the user chose OK returns the fully qualified name of the selected template; otherwise <see langword="null" /> is returned.</param>
        /// <returns>The dialog result</returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more arguments are <see langword="null" /> or empty.
        /// </exception>
        public static DialogResult ShowDialog(IWin32Window owner, string templatePath, string proconosVersion, string controllerType, out string selectedTemplate)
        {
            if (string.IsNullOrEmpty(templatePath))
            {
                throw new ArgumentNullException("templatePath");
            }

            selectedTemplate = null;

            // Only *.twt files are listed, without extension, so the combined path returned below
            // also has no extension.
            var dialog = new SelectMpTemplateDialog(Directory.GetFiles(templatePath, "*.twt").Select(Path.GetFileNameWithoutExtension), proconosVersion, controllerType);
            var result = dialog.ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                // OK is only reachable while an item is selected, so SelectedTemplate is not null
                // here.
                selectedTemplate = Path.Combine(templatePath, dialog.SelectedTemplate);
            }

            return result;
        }

        private void EnDisable()
        {
            if (this.lstTemplates.Items.Count > 0 && this.lstTemplates.SelectedItems.Count > 0)
            {
                this.AcceptButton = this.buttonOK;
                this.buttonOK.Enabled = true;
            }
            else
            {
                // Enter and the button are switched off together, so the dialog cannot be
                // confirmed without a selection.
                this.AcceptButton = null;
                this.buttonOK.Enabled = false;
            }
        }

        private void lstTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.EnDisable();
        }

        private void lstTemplates_DoubleClick(object sender, EventArgs e)
        {
            if (this.lstTemplates.Items.Count > 0 && this.lstTemplates.SelectedItems.Count > 0)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
