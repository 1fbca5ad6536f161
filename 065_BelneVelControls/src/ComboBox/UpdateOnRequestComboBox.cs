namespace BelneVel.Controls.ComboBox {
    
    
    /// <summary>
    /// Represents a ComboBox, which can clear the selected Items and update the ItemsSource on Request.
    /// </summary>
    public class UpdateOnRequestComboBox : System.Windows.Controls.ComboBox {
        
        /// <summary>
        /// The request source items update command property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty RequestItemsSourceUpdateCommandProperty = System.Windows.DependencyProperty.Register("RequestItemsSourceUpdateCommand", typeof(System.Windows.Input.ICommand), typeof(UpdateOnRequestComboBox), new System.Windows.PropertyMetadata(null));
        
        /// <summary>
        /// The watermark text property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty WatermarkTextProperty = System.Windows.DependencyProperty.Register("WatermarkText", typeof(string), typeof(UpdateOnRequestComboBox), new System.Windows.PropertyMetadata(null));
        
        /// <summary>
        /// The clear selected item command property.
        /// </summary>
        internal static readonly System.Windows.DependencyProperty ClearSelectedItemCommandProperty = System.Windows.DependencyProperty.Register("ClearSelectedItemCommand", typeof(System.Windows.Input.ICommand), typeof(UpdateOnRequestComboBox), new System.Windows.PropertyMetadata(null));
        
        /// <summary>
        /// The cached watermark text.
        /// </summary>
        private string cachedWatermarkText;
        
        /// <summary>
        /// static class constructor
        /// </summary>
        static UpdateOnRequestComboBox() {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(UpdateOnRequestComboBox), new System.Windows.FrameworkPropertyMetadata(typeof(UpdateOnRequestComboBox)));
            // This hooks IsDropDownOpen changes for this type. WPF merges the base class callback,
            // so ComboBox's own handling still runs.
            System.Windows.Controls.ComboBox.IsDropDownOpenProperty.OverrideMetadata(typeof(UpdateOnRequestComboBox), new System.Windows.FrameworkPropertyMetadata(new System.Windows.PropertyChangedCallback(OnIsDropDownOpenChanged)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateOnRequestComboBox"/> class.
        /// </summary>
        public UpdateOnRequestComboBox() {
            // Each instance gets its own command, and the private setter means only this class
            // assigns it.
            this.ClearSelectedItemCommand = new BelneVel.CoreUtil.Windows.Input.RelayCommand(this.ClearSelectedItem);
        }

        /// <summary>
        /// Gets or sets the request items source update command.
        /// </summary>
        public System.Windows.Input.ICommand RequestItemsSourceUpdateCommand {
            get {
                return ((System.Windows.Input.ICommand)(this.GetValue(UpdateOnRequestComboBox.RequestItemsSourceUpdateCommandProperty)));
            }
            set {
                this.SetValue(UpdateOnRequestComboBox.RequestItemsSourceUpdateCommandProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the watermark text.
        /// </summary>
        public string WatermarkText {
            get {
                return ((string)(this.GetValue(UpdateOnRequestComboBox.WatermarkTextProperty)));
            }
            set {
                this.SetValue(UpdateOnRequestComboBox.WatermarkTextProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the clear selected item command.
        /// </summary>
        internal System.Windows.Input.ICommand ClearSelectedItemCommand {
            get {
                return ((System.Windows.Input.ICommand)(this.GetValue(UpdateOnRequestComboBox.ClearSelectedItemCommandProperty)));
            }
            private set {
                this.SetValue(UpdateOnRequestComboBox.ClearSelectedItemCommandProperty, value);
            }
        }
        
        /// <summary>
        /// Be Called when IsDropDownOpenChanged
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The EventArgs.</param>
        private static void OnIsDropDownOpenChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
            UpdateOnRequestComboBox comboBox = (d as UpdateOnRequestComboBox);

            if ((comboBox == null)) {
                return;
            }

            // This runs on every opening, whether by the user or by code. The watermark is stashed
            // and hidden while the list is open.
            if ((bool)e.NewValue) {
                comboBox.cachedWatermarkText = comboBox.WatermarkText;
                comboBox.WatermarkText = null;
                if ((comboBox.RequestItemsSourceUpdateCommand != null)) {
                    // The command receives the DataContext as its parameter, and CanExecute is not
                    // consulted.
                    comboBox.RequestItemsSourceUpdateCommand.Execute(comboBox.DataContext);
                }
            }
            else {
                // The value stashed on opening is restored, so a watermark assigned while the list
                // was open is overwritten on close.
                comboBox.WatermarkText = comboBox.cachedWatermarkText;
            }
        }
        
        /// <summary>
        /// Clears the selected item.
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void ClearSelectedItem(object obj) {
            // This clears both the selection and the typed text; the command parameter is ignored.
            this.SelectedItem = null;
            this.Text = null;
        }
    }
}
