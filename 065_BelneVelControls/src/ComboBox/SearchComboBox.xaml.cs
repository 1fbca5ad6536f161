namespace BelneVel.Controls.ComboBox {
    
    
    /// <summary>
    /// Interaktionslogik für SearchComboBox.xaml.
    /// </summary>
    public partial class SearchComboBox : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// A dependency property which represents a flag to indicate if search terms should be 
        /// saved between application executions.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SaveOnSearchProperty = System.Windows.DependencyProperty.Register("SaveOnSearch", typeof(bool), typeof(SearchComboBox), new System.Windows.UIPropertyMetadata(true));
        
        /// <summary>
        /// A defined event which will notify listeners when a search has been requested.
        /// </summary>
        public static readonly System.Windows.RoutedEvent SearchEvent = System.Windows.EventManager.RegisterRoutedEvent("Search", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(SearchComboBox));
        
        /// <summary>
        /// A dependency property which represents the current search text.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SearchTextProperty = System.Windows.DependencyProperty.Register("SearchText", typeof(string), typeof(SearchComboBox), new System.Windows.FrameworkPropertyMetadata(string.Empty, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new System.Windows.PropertyChangedCallback(ValueChanged)));
        
        /// <summary>
        /// Search text cache.
        /// </summary>
        private SearchTextCache cache;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchComboBox" /> class.
        /// </summary>
        public SearchComboBox() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raised when a search is requested.
        /// </summary>
        public event System.Windows.RoutedEventHandler Search {
            add {
                this.AddHandler(SearchComboBox.SearchEvent, value);
            }
            remove {
                this.RemoveHandler(SearchComboBox.SearchEvent, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the search text cache.
        /// </summary>
        public SearchTextCache Cache {
            get {
                // The cache is created lazily, so assigning null yields a fresh empty cache on the
                // next read.
                if ((this.cache == null)) {
                    this.cache = new SearchTextCache();
                }
                return this.cache;
            }
            set {
                // Replacing the cache refills the drop-down at once from the new cache's values.
                this.cache = value;
                this.UpdateItems();
            }
        }
        
        /// <summary>
        /// Gets or sets a flag to indicate if search terms should be saved between application executions.
        /// </summary>
        public bool SaveOnSearch {
            get {
                return ((bool)(this.GetValue(SearchComboBox.SaveOnSearchProperty)));
            }
            set {
                this.SetValue(SearchComboBox.SaveOnSearchProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the current search text.
        /// </summary>
        public string SearchText {
            get {
                return ((string)(this.GetValue(SearchComboBox.SearchTextProperty)));
            }
            set {
                this.SetValue(SearchComboBox.SearchTextProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the Text in the Search Box
        /// </summary>
        public string Text {
            get {
                // This is the live text of the box. SearchText changes only when a search is
                // raised or the bound value changes.
                return this.textBox.Text;
            }
            set {
                this.textBox.Text = value;
            }
        }
        
        /// <summary>
        /// Focuses search textbox.
        /// </summary>
        /// <returns>Flag specifying if focus was set or not.</returns>
        public bool FocusSeachBox() {
            return this.textBox.Focus();
        }

        /// <summary>
        /// Value changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event args.</param>
        private static void ValueChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
            // The bound SearchText is pushed into the box only if it differs, so writing
            // SearchText from RaiseSearchEvent does not rewrite the box again.
            SearchComboBox searchComboBox = (d as SearchComboBox);

            // Check to see if we are the one that changed the textbox.
            if (((searchComboBox != null) 
                        && (searchComboBox.textBox.Text != searchComboBox.SearchText))) {
                searchComboBox.textBox.Text = searchComboBox.SearchText;
            }
        }

        /// <summary>
        /// Comboboxselectionschanged Eventhandler - weitergibt die eventuell in der ComboBox ausgewählten Werte and den internen Input Text weiter.
        /// </summary>
        private void OnComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            object o = this.comboBox.SelectedItem;
            // A null selection, such as after UpdateItems clears the items, must not overwrite the
            // typed text.
            if ((o == null)) {
                return;
            }
            string s = o.ToString();
            // Picking a remembered term only fills the box; no search is raised.
            this.textBox.Text = s;
        }

        /// <summary>
        /// TextBoxSearch.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnTextBoxSearch(object sender, System.Windows.RoutedEventArgs e) {
            this.RaiseSearchEvent();
        }

        /// <summary>
        /// RaiseSearchEvent.
        /// </summary>
        private void RaiseSearchEvent() {
            System.Windows.RoutedEventArgs args = new System.Windows.RoutedEventArgs(SearchComboBox.SearchEvent);
            // SearchText is updated before the event is raised, so handlers and bindings already
            // see the new term.
            this.SearchText = this.textBox.SearchText;
            if (this.SaveOnSearch) {
                // Empty terms are not stored, and a repeated term moves to the top of the list.
                this.Cache.Add(this.SearchText);
                this.UpdateItems();
            }

            this.RaiseEvent(args);
        }

        /// <summary>
        /// UpdateItems.
        /// </summary>
        private void UpdateItems() {
            // Items are rebuilt in cache order, newest first. Clearing also drops the selection,
            // which the null check in OnComboBoxSelectionChanged ignores.
            this.comboBox.Items.Clear();
            foreach (string searchText in this.Cache.CurrentValues) {
                this.comboBox.Items.Add(searchText);
            }
        }
    }
}
