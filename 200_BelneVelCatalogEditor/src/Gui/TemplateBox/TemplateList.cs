using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.UIFramework;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui.TemplateBox
{
    /// <summary>
    /// List of templates
    /// </summary>
    internal partial class TemplateList : UserControl, IControlBarControl
    {
        /// <summary>
        /// The template manager
        /// </summary>
        private IVMTemplateManager templateManager;

        /// <summary>
        /// Mapping beetween groups
        /// </summary>
        private readonly Dictionary<VMTemplateGroup, ListViewGroup> groupMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateList"/> class.
        /// </summary>
        public TemplateList()
        {
            InitializeComponent();

            // Maps each model group to its list view group; items find their group through this
            // map.
            this.groupMapping = new Dictionary<VMTemplateGroup, ListViewGroup>();
        }

        /// <summary>
        /// Gets/Sets the template manager
        /// </summary>
        public IVMTemplateManager TemplateManager
        {
            get
            {
                return templateManager;
            }

            set
            {
                if (templateManager != null)
                {
                    templateManager.GroupsChanged -= OnTemplateGroupsChanged;
                    templateManager.TemplateListChanged -= OnTemplateListChanged;
                }

                templateManager = value;

                if (templateManager != null)
                {
                    templateManager.GroupsChanged += OnTemplateGroupsChanged;
                    templateManager.TemplateListChanged += OnTemplateListChanged;
                }

                // Runs even for null, which clears groups and items. Groups must be rebuilt before
                // the items, because each item looks up its group in groupMapping.
                OnTemplateGroupsChanged(templateManager, System.EventArgs.Empty);
                OnTemplateListChanged(templateManager, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets/Sets the framework
        /// </summary>
        public IUIFramework2 UiFramework { get; set; }

        /// <summary>
        /// Updates the list to represent a new set of templates
        /// </summary>
        private void OnTemplateListChanged(object sender, System.EventArgs e)
        {
            // Paired with EndUpdate and ResumeLayout at the end so the list redraws once after the
            // rebuild.
            listView.SuspendLayout();
            listView.BeginUpdate();

            // remove and dispose all items
            listView.Items.Clear();
            // Images are cleared with the items because each item finds its icon by name in this
            // list.
            smallImages.Images.Clear();

            if (templateManager != null)
            {
                foreach (VMTemplate t in templateManager.Templates)
                {
                    // The display name is both the image key and the item key that points to it.
                    smallImages.Images.Add(t.DisplayName, t.DisplayImage);

                    // Throws KeyNotFoundException if the template's group is not in the manager's
                    // current groups.
                    var item = new ListViewItem(GetGroup(t.Group));
                    item.Tag = t;
                    item.Text = t.DisplayName;
                    item.ImageKey = t.DisplayName;

                    // Add to list
                    listView.Items.Add(item);
                }
            }

            listView.EndUpdate();
            listView.ResumeLayout(true);
        }

        /// <summary>
        /// Gets the matching list view group to a data source group.
        /// </summary>
        /// <param name="group">The group to get</param>
        /// <returns>A list view group</returns>
        private ListViewGroup GetGroup(VMTemplateGroup group)
        {
            // Has no fallback for a missing group, so groups must be synced before the items are
            // built.
            return groupMapping[group];
        }

        /// <summary>
        /// Called when the recorded groups changed
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">The arguments</param>
        private void OnTemplateGroupsChanged(object sender, System.EventArgs e)
        {
            listView.SuspendLayout();
            listView.BeginUpdate();

            if (templateManager != null)
            {
                // Collect groups to delete
                var removeList = new List<VMTemplateGroup>();

                foreach (var pair in groupMapping)
                {
                    // Existing list view groups are reused, so items in surviving groups keep
                    // them.
                    if (!templateManager.Groups.Contains(pair.Key))
                    {
                        // remove, so the list is not modified during iteration
                        removeList.Add(pair.Key);
                    }
                    else
                    {
                        // Update name of existing group
                        pair.Value.Name = pair.Key.DisplayName;
                        // The Header is not changed here; only Name and Tag follow the model.
                        pair.Value.Tag = pair.Key;
                    }
                }

                // remove
                foreach (VMTemplateGroup toRemove in removeList)
                {
                    // Removes the group from both the list view and the map so the two stay in
                    // step.
                    ListViewGroup g = groupMapping[toRemove];
                    listView.Groups.Remove(g);
                    groupMapping.Remove(toRemove);
                }

                // Add not existing groups
                foreach (VMTemplateGroup group in templateManager.Groups)
                {
                    if (!groupMapping.ContainsKey(group))
                    {
                        // Header shows the name; Tag links back to the model group.
                        var lvg = new ListViewGroup();
                        lvg.Tag = group;
                        lvg.Name = group.DisplayName;
                        lvg.Header = group.DisplayName;

                        listView.Groups.Add(lvg);
                        groupMapping.Add(group, lvg);
                    }
                }
            }
            else
            {
                // clear all
                groupMapping.Clear();
                // With no manager, both the map and the visible groups are emptied.
                listView.Groups.Clear();
            }

            listView.EndUpdate();
            listView.ResumeLayout(true);
        }

        /// <summary>
        /// Called when this control is initialized
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Called when the list dragged and started.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">The arguments</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A press on empty space finds no item and starts no drag.
            ListViewItem item = listView.GetItemAt(e.X, e.Y);

            if (item != null)
            {
                // Selects the pressed item so the list shows which template is being dragged.
                listView.SelectedIndices.Clear();
                listView.SelectedIndices.Add(item.Index);

                // Deselect in framework to ensure that the template is used and not something else
                if (UiFramework != null)
                {
                    UiFramework.SelectedObject = null;
                }

                // The drag payload is the VMTemplate from the item's Tag, offered as a copy only.
                // The call returns when the drop ends.
                DoDragDrop(item.Tag, DragDropEffects.Copy);
            }
        }
    }
}
