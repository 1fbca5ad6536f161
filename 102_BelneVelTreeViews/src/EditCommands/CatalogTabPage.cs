/*
 * A tab page with a search box above a two-column list. Typing in the search box filters the list
 * and preselects a match. Double-clicking raises ListItemDoubleClicked with the Tag of the first
 * selected row. The first search with a non-empty list stores a snapshot of the items, and every
 * later search filters that snapshot.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using WindowsFormsIntegration = System.Windows.Forms.Integration;

using BelneVel.Controls.TextBox;
using BelneVel.TreeViews.StructureViews;

namespace BelneVel.TreeViews.EditCommands
{
    public class CatalogTabPage : TabPage
    {
        public event EventHandler<ItemDoubleClickedEventArgs> ListItemDoubleClicked;
        private ListViewItem[] initialItemsArray;
        private IContainer components;
        internal ListView listBoxItems;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private WindowsFormsIntegration.ElementHost elementHost;
        internal SearchTextBox searchTextBox;

        public CatalogTabPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sizes the first column to its content and gives the second the rest of the list width
        /// minus 25: with a width of 400 and a first column of 120, the second gets 255.
        /// </summary>
        internal void AdjustListColumnHeaders()
        {
            columnHeader1.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            columnHeader2.Width = listBoxItems.Width - columnHeader1.Width - 25;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.columnHeader1.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.columnHeader2.Width = listBoxItems.Width - columnHeader1.Width - 25;
        }

        /// <summary>
        /// Raised only when there are subscribers. SelectedObject stays null when no row is
        /// selected.
        /// </summary>
        private void OnListItemDoubleClick(object sender, System.EventArgs e)
        {
            if (ListItemDoubleClicked != null)
            {
                ItemDoubleClickedEventArgs args = new ItemDoubleClickedEventArgs();
                if (listBoxItems.SelectedItems != null && listBoxItems.SelectedItems.Count > 0)
                {
                    args.SelectedObject = listBoxItems.SelectedItems[0].Tag;
                }

                ListItemDoubleClicked(this, args);
            }
        }

        private void OnSearchTextBoxSearch(object sender, RoutedEventArgs routedEventArgs)
        {
            RefreshList();
        }

        /// <summary>
        /// Whitespace is removed from both the search text and each item's text, then a
        /// case-insensitive substring match is done. For example, "ab c" becomes "abc" and matches
        /// "My AB C item". An empty filter restores the full snapshot.
        /// </summary>
        private void RefreshList()
        {
            // Without a snapshot and with no items, there is nothing to filter, so the method
            // returns without storing an empty snapshot.
            if (this.initialItemsArray == null)
            {
                if (this.listBoxItems.Items.Count == 0)
                {
                    return;
                }

                this.initialItemsArray = new ListViewItem[this.listBoxItems.Items.Count];
                this.listBoxItems.Items.CopyTo(this.initialItemsArray, 0);
            }

            this.listBoxItems.SuspendLayout();
            this.listBoxItems.Items.Clear();

            System.Text.RegularExpressions.Regex whitespace = new System.Text.RegularExpressions.Regex(@"\s", System.Text.RegularExpressions.RegexOptions.Compiled);
            string filterText = whitespace.Replace(searchTextBox.SearchText, string.Empty);

            if (!string.IsNullOrEmpty(filterText))
            {
                var filteredItemsArray =
                    initialItemsArray.Where(i => whitespace.Replace(i.Text,string.Empty).IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
                this.listBoxItems.Items.AddRange(filteredItemsArray);

                if (this.listBoxItems.Items.Count > 0)
                {
                    // test for an exact match
                    var exactMatch = filteredItemsArray.FirstOrDefault(i => i.Text.Replace(" ", string.Empty).Equals(filterText, StringComparison.OrdinalIgnoreCase));

                    // if there is an exact match, select that, otherwise select the first match
                    if (exactMatch != null)
                    {
                        // The exact match compares item text with only spaces removed. Index is
                        // its position in the refilled list.
                        this.listBoxItems.Items[exactMatch.Index].Selected = true;
                    }
                    else
                    {
                        this.listBoxItems.Items[0].Selected = true;
                    }
                }
            }
            else
            {
                this.listBoxItems.Items.AddRange(this.initialItemsArray);
            }

            this.listBoxItems.ResumeLayout();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CatalogTabPage));
            this.listBoxItems = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.SuspendLayout();
            resources.ApplyResources(this.listBoxItems, "listBoxItems");
            this.listBoxItems.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.listBoxItems.FullRowSelect = true;
            this.listBoxItems.GridLines = true;
            this.listBoxItems.HideSelection = false;
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.UseCompatibleStateImageBehavior = false;
            this.listBoxItems.View = View.Details;
            this.listBoxItems.DoubleClick += new EventHandler(this.OnListItemDoubleClick);
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            this.elementHost = new WindowsFormsIntegration.ElementHost();
            this.elementHost.Dock = DockStyle.Top;
            this.elementHost.Height = 21;
            this.searchTextBox = new SearchTextBox();
            this.searchTextBox.Height = 21;
            this.searchTextBox.Search += new RoutedEventHandler(this.OnSearchTextBoxSearch);
            this.elementHost.Child = this.searchTextBox;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.elementHost);
            this.elementHost.SendToBack();
            this.listBoxItems.BringToFront();
            this.ResumeLayout(false);
        }
    }
}
