/*
 * Shows one details-view list holding the entries the base browser finds for a folder next to the
 * project templates offered by the parent project manager form, split into two keyed groups. Each
 * refill first lets the base class fill the existing-files group, then rebuilds the templates
 * group and selects within it. Template items carry their ProjectTemplateDescription in Tag, which
 * SelectedProjectTemplate reads back. A selection change is reported through
 * FireSelectedFileNameChanged only when it resolves to a template. ProjectManagerParent must be
 * set before a refill, or the templates group is left as it was.
 */
namespace BelneVel.BrisaLio.ProjectManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    using BelneVel.AtomsServices.ProjectTemplatesHandling;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.BrisaLio.Properties;

    /// <summary>
    /// Lets the user choose a project template or an existing project.
    /// </summary>
    public class BrowseForTemplate : BrowseForFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseForTemplate"/> class.
        /// </summary>
        public BrowseForTemplate()
        {
            this.InitializeComponent();

            // The handler reads SelectedProjectTemplate, so only template items lead to a
            // notification.
            this.listViewFiles.SelectedIndexChanged += this.OnSelectedIndexChanged;
            this.listViewFiles.View = View.Details;

            this.parentBarItemViews.Enabled = true;
            // FillList looks the groups up by their enum-name keys, so they have to exist before
            // any refill.
            this.AddListViewGroups();
        }

        /// <summary>
        /// The project manager form
        /// </summary>
        internal ProjectManagerForm ProjectManagerParent { private get; set; }

        /// <summary>
        /// Gets the selected project template.
        /// </summary>
        /// <value>
        /// The selected project template.
        /// </value>
        internal ProjectTemplateDescription SelectedProjectTemplate
        {
            get
            {
                ListView.SelectedListViewItemCollection selection = this.listViewFiles.SelectedItems;

                // The first selected item wins when several are selected. An item whose Tag is not
                // a ProjectTemplateDescription gives null through the as-cast.
                if (selection.Count > 0)
                {
                    // get tag of first selected item
                    return selection[0].Tag as ProjectTemplateDescription;
                }

                // if nothing is selected, try with the focused item
                if (this.listViewFiles.FocusedItem == null)
                {
                    return null;
                }

                return this.listViewFiles.FocusedItem.Tag as ProjectTemplateDescription;
            }
        }

        /// <summary>
        /// Fills the files list.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        protected override void FillList(DirectoryInfo selectedItem)
        {
            // The base fill runs first and the templates are rebuilt next, so the final SelectItem
            // sees both groups populated.
            this.FillList(selectedItem, this.listViewFiles.Groups[TemplateGroups.ExistingFiles.ToString()]);
            this.AddInstalledTemplates();
            this.SelectItem(this.listViewFiles.Groups[TemplateGroups.AvailableTemplates.ToString()]);
        }

        private void AddInstalledTemplates()
        {
            // With no parent form there is no template source, and returning here also skips the
            // clearing, so earlier template items stay.
            if (this.ProjectManagerParent == null)
            {
                return;
            }

            var templateGroup = this.listViewFiles.Groups[TemplateGroups.AvailableTemplates.ToString()];
            // Clearing first keeps repeated refills from listing each template twice.
            this.RemoveItemsFromGroup(templateGroup);

            try
            {
                // The lookup runs only while the index is still -1. If it throws, the error is
                // logged, the value stays -1, and the next refill tries again.
                if (fileTypeImageIndex == -1)
                {
                    fileTypeImageIndex = SystemImageListManager.GetIconIndex(this.ProjectManagerParent.SolutionExtension);
                }
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
       
            foreach (ProjectTemplateDescription template in this.ProjectManagerParent.ProjectTemplatesManager.GetAvailableTemplates())
            {
                // DisplayName is used as a resource key resolved through CommonResources.
                ListViewItem item = new ListViewItem(
                    this.ProjectManagerParent.CommonResources.GetString(template.DisplayName),
                    fileTypeImageIndex,
                    templateGroup) { Tag = template };

                ListViewItem.ListViewSubItem subItemDate =
                    new ListViewItem.ListViewSubItem(item, GetStringFromDateTime(DateTime.Now));

                // One subitem instance fills both following columns, so both show the current time
                // as formatted by GetStringFromDateTime, not a date of the template.
                item.SubItems.AddRange(new[] { subItemDate, subItemDate });

                // add item to the group!
                item = templateGroup.Items.Add(item);
                // Group membership alone does not show an item, so it must also be in the
                // ListView's Items.
                this.listViewFiles.Items.Add(item);
            }
        }

        private void AddListViewGroups()
        {
            var availableTemplatesGroup = new ListViewGroup(
                TemplateGroups.AvailableTemplates.ToString(), Resources.AvailableTemplates);
            var existingProjectsGroup = new ListViewGroup(
                TemplateGroups.ExistingFiles.ToString(), Resources.ExistingProjects);

            // The templates group is added first. Its key is the enum name that FillList and
            // AddInstalledTemplates use to find it.
            this.listViewFiles.Groups.AddRange(new[] { availableTemplatesGroup, existingProjectsGroup });
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections that do not resolve to a template raise no notification here.
            if (this.SelectedProjectTemplate != null)
            {
                this.FireSelectedFileNameChanged();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrowseForTemplate));
            this.SuspendLayout();
            // 
            // BrowseForTemplate
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "BrowseForTemplate";
            this.Controls.SetChildIndex(listViewFiles, 0);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Member names serve as ListViewGroup keys, so renaming one changes the key both where
        /// groups are created and where they are looked up.
        /// </summary>
        private enum TemplateGroups
        {
            AvailableTemplates,
            ExistingFiles
        }
    }
}
