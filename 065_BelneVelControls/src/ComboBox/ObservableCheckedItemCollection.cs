using System;
using System.Linq;

namespace BelneVel.Controls.ComboBox {
    
    
    /// <summary>
    ///     Represents a dynamic data collection that provides notifications when items
    ///     get added, removed, or when the whole list is refreshed.
    /// </summary>
    public class ObservableCheckedItemCollection : System.Collections.ObjectModel.ObservableCollection<CheckedComboBoxItem> {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableCheckedItemCollection" /> class.
        /// </summary>
        public ObservableCheckedItemCollection() {
            // The collection subscribes to its own changes so that items added later forward their
            // selection changes.
            this.CollectionChanged += this.ObservableCheckedItemCollectionCollectionChanged;
        }

        /// <summary>
        /// Event handler which monitors the collection for changes to individual items and bubbles events up to parent
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void ObservableCheckedItemCollectionCollectionChanged(
            object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            // Adding subscribes to an item's SelectionChanged and removing unsubscribes, so a
            // removed item no longer raises the collection event.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add) {
                foreach (object newItem in e.NewItems) {
                    CheckedComboBoxItem item = (newItem as CheckedComboBoxItem);

                    if (item != null) {
                        item.SelectionChanged += this.ItemSelectionChanged;
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove) {
                foreach (object oldItem in e.OldItems) {
                    CheckedComboBoxItem item = (oldItem as CheckedComboBoxItem);

                    if (item != null) {
                        item.SelectionChanged -= this.ItemSelectionChanged;
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset && e.OldItems != null) {
                foreach (object oldItem in e.OldItems) {
                    CheckedComboBoxItem item = (oldItem as CheckedComboBoxItem);

                    if (item != null) {
                        item.SelectionChanged -= this.ItemSelectionChanged;
                    }
                }
            }
        }

        #region Overrides of Object

        /// <summary>
        ///     Fügt einen Zeichenfolgen für das Text element zurück aus.
        /// </summary>
        /// <returns>
        ///     Die gesplittete ausgewählte Items des Comboboxelement.
        /// </returns>
        public override string ToString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool noItemSelected = true;
            bool allItemSelected = true;
            foreach (CheckedComboBoxItem item in this.Items) {
                if (item.IsSelected) {
                    allItemSelected = false;
                }
                else {
                    noItemSelected = false;
                }
            }

            if (noItemSelected) {
                return Controls.Resources.Resources.ComboBox_All;
            }

            if (allItemSelected) {
                return Controls.Resources.Resources.ComboBox_None;
            }

            // Names are joined with a comma and no space. TrimEnd also strips any trailing commas
            // that belong to the last name.
            var selectedItems = this.Items.Where(s => s.IsSelected);
            foreach (CheckedComboBoxItem item in selectedItems) {
                sb.Append(item.DisplayName);
                sb.Append(',');
            }

            return sb.ToString().TrimEnd(',');
        }

        #endregion

        #region SelectionChanged Member

        /// <summary>
        ///     Raised when the value of the <see cref="CheckedComboBoxItem.IsSelected" /> property of an
        ///     <see cref="CheckedComboBoxItem" /> object has been changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        ///     Raises the <see cref="ObservableCheckedItemCollection.SelectionChanged" /> event.
        /// </summary>
        private void ItemSelectionChanged(object sender, EventArgs e) {
            // The sender is the collection, not the item, and the args carry no detail. Listeners
            // must re-read IsSelected to see what changed.
            if (this.SelectionChanged != null) {
                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
