using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// Lets the user select a MULTIPROG template for a new project.
    /// </summary>
    public partial class SelectMPTemplateForm : Form
    {
        private IList<string> list;

        private const int CP_NOCLOSE_BUTTON = 0x200;

        /// <summary>
        /// Creates the dialog and fills it with the given templates.
        /// </summary>
        /// <param name="list">Names of the available templates.</param>
        /// <param name="lastTemplate">Template that will be preselected, if present.</param>
        public SelectMPTemplateForm(IList<string> list, string lastTemplate)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            this.list = list;
            // Must run before the loop, which fills templateListView created here.
            InitializeComponent();

            foreach (string templateName in list)
            {
                ListViewItem item = new ListViewItem();
                item.Text = templateName;
                templateListView.Items.Add(item);
            }

            // Needs at least one template; with an empty list Items[0] throws.
            templateListView.Items[0].Selected = true;

            if (!string.IsNullOrEmpty(lastTemplate))
            {
                // MultiSelect is off, so selecting a match replaces the default selection of the
                // first item.
                foreach (ListViewItem item in templateListView.Items)
                {
                    // Matching ignores case, so "Std" preselects "STD".
                    if (string.Compare(item.Text, lastTemplate, true) == 0)
                    {
                        item.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the close button of the dialog.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adding this class style removes Close from the window menu and the title bar.
                // The dialog then ends through OK, Cancel, Escape or a double-click.
                createParams.ClassStyle = createParams.ClassStyle | CP_NOCLOSE_BUTTON;
                return createParams;
            }
        }

        /// <summary>
        /// Gets the name of the selected template.
        /// </summary>
        public string SelectedTemplate
        {
            // Expects one selected item; with none, SelectedIndices[0] throws.
            get { return templateListView.Items[templateListView.SelectedIndices[0]].Text; }
        }

        private void templateListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK stays disabled while nothing is selected, so SelectedTemplate has an index to
            // read.
            buttonOK.Enabled = templateListView.SelectedItems.Count != 0;
        }

        private void templateListView_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, the same as pressing OK.
            DialogResult = DialogResult.OK;
        }
    }
}
