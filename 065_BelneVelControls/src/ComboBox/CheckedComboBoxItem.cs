using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Controls.ComboBox {
    
    
    /// <summary>
    ///     Klasse die den Einzelnen Eintrag in der Comboboxbeschreibt
    /// </summary>
    public class CheckedComboBoxItem : System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The text All cache.
        /// </summary>
        private readonly string textAll = string.Empty;
        
        /// <summary>
        /// The text None
        /// </summary>
        private readonly string textNone = string.Empty;

        private bool isSelected;

        /// <summary>
        /// The group filter
        /// </summary>
        private readonly ObservableCheckedItemCollection groupFilter;

        /// <summary>
        /// Initializes a new instance of the <b>CheckedComboBoxItem</b> class.
        /// </summary>
        /// <param name="displayName">Anzuzeigendes Element</param>
        /// <param name="isSelected">Flag ob Element im Combobox ausgewählt ist oder nicht</param>
        public CheckedComboBoxItem(string displayName, bool isSelected) {
            // IsSelected is set before any handler can subscribe, so no event is raised here. The
            // all and none texts stay empty with this constructor.
            this.DisplayName = displayName;
            this.IsSelected = isSelected;
        }

        /// <summary>
        /// Initializes a new instance of the <b>CheckedComboBoxItem</b> class.
        /// </summary>
        /// <param name="displayName">Anzuzeigendes Element</param>
        /// <param name="isSelected">Flag ob Element im Combobox ausgewählt ist oder nicht</param>
        /// <param name="groupFilter">The group filter.</param>
        /// <param name="textAll">Text, wenn alle Elemente ausgewählt sind</param>
        /// <param name="textNone">Text, wenn kein Element ausgewählt ist</param>
        public CheckedComboBoxItem(string displayName, bool isSelected, ObservableCheckedItemCollection groupFilter, string textAll, string textNone) {
            this.DisplayName = displayName;
            this.IsSelected = isSelected;
            // ToString summarises the whole groupFilter, not this item alone.
            this.groupFilter = groupFilter;
            this.textAll = textAll;
            this.textNone = textNone;
        }

        /// <summary>
        ///     Fügt einen Zeichenfolgen für das Text element zurück aus.
        /// </summary>
        /// <returns>
        ///     Die gesplittete ausgewählte Items des Comboboxelement.
        /// </returns>
        public override string ToString() {
            // Without a group, the default object text (the type name) is returned.
            if (this.groupFilter == null) {
                return base.ToString();
            }

            List<CheckedComboBoxItem> selecteditems = this.groupFilter.Where(g => g.IsSelected).ToList();

            // The none case is checked first, so an empty group shows textNone rather than
            // textAll.
            if (selecteditems.Count == 0) {
                return this.textNone;
            }

            if (selecteditems.Count == this.groupFilter.Count) {
                return this.textAll;
            }

            // Example: of A, B and C with A and C selected, the text is "A, C".
            return string.Join(", ", selecteditems.Select(s => s.DisplayName).ToArray());
        }

        /// <summary>
        ///     Gets or sets the display name.
        /// </summary>
        /// <value>
        ///     The display name.
        /// </value>
        public string DisplayName { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///     <b>true</b> if this instance is selected; Otherwise, <b>false</b>.
        /// </value>
        public bool IsSelected {
            get {
                return this.isSelected;
            }

            set {
                // Setting the same value again raises no event.
                if (this.isSelected == value) {
                    return;
                }

                // The field is updated before both events, so handlers already read the new state.
                // PropertyChanged fires before SelectionChanged.
                this.isSelected = value;
                this.OnPropertyChanged("IsSelected");

                // Raises the Selection Changed event.
                if (this.SelectionChanged != null) {
                    this.SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        #region INotifyPropertyChanged Memebers

        /// <summary>
        ///     Wird ausgelöst, wenn ein Eigenschaftswert geändert wird.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Löst das PropertyChanged-Ereignis aus.
        /// </summary>
        /// <param name="propertyName">Name der geänderten Eigenschaft</param>
        protected virtual void OnPropertyChanged(string propertyName) {
            if (this.PropertyChanged != null) {
                // Raise the PropertyChanged event.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region SelectionChanged Member

        /// <summary>
        ///     Raised when the value of the <see cref="IsSelected" /> property of an
        ///     <see cref="CheckedComboBoxItem" /> object has been changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion
    }
}
