/*
 * WPF tooltip content that serves as its own binding source and shows a variable's name and value.
 * Setters raise change notifications for the derived Text and Value properties, not for
 * themselves, so bound strings refresh. Value yields a loading text, a null marker, a status
 * message, or the current value chosen from DataValue.
 */
namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using System.ComponentModel;
    using System.Windows.Controls;
    using Contracts.DataAccess;
    using Properties;

    /// <summary>
    /// Interaction logic for OnlineValueTooltip.xaml
    /// </summary>
    public partial class OnlineValueTooltip : INotifyPropertyChanged
    {
        private DataValue dataValue;
        private DataIdentifier identifier;
        private bool isAvailable;
        private bool isLoading;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineValueTooltip"/> class.
        /// </summary>
        public OnlineValueTooltip()
        {
            this.InitializeComponent();
            // Because the control is its own DataContext, bindings in its markup resolve against
            // this instance's properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public DataValue DataValue
        {
            get
            {
                return this.dataValue;
            }

            set
            {
                this.dataValue = value;
                // This raises Value, not DataValue, because the displayed string is derived from
                // this field.
                this.RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// This plain auto-property raises no notification, and the displayed string takes
        /// existence from DataValue instead.
        /// </summary>
        public bool Exists { get; set; }

        public DataIdentifier Identifier
        {
            get
            {
                return this.identifier;
            }

            set
            {
                this.identifier = value;
                this.RaisePropertyChanged("Text");
            }
        }

        public bool IsAvailable
        {
            get
            {
                return this.isAvailable;
            }

            set
            {
                this.isAvailable = value;
                this.RaisePropertyChanged("Text");
            }
        }

        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }

            set
            {
                this.isLoading = value;
                this.RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// When the tooltip closes, the provider reads this to decide whether to unregister the
        /// identifier from the variable watcher.
        /// </summary>
        public bool RemoveOnClose { get; set; }

        public string Text
        {
            get
            {
                if (this.Identifier == null)
                {
                    return string.Empty;
                }

                return this.Identifier.Name;
            }
        }

        public string Value
        {
            get
            {
                // Loading takes precedence: while it is set, the resource loading text is shown
                // even if DataValue is already assigned.
                if (this.IsLoading)
                {
                    return Properties.Resources.LoadingValue;
                }
     
                if (this.DataValue == null)
                {
                    return "null";
                }

                return this.GetTheValue(this.DataValue);
            }
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so that a handler removed between the check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        private string GetTheValue(DataValue value)
        {
            if (value == null)
            {
                return "null";
            }

            // Checks run in order: missing data first, then unavailable data. Only existing,
            // available data has its CurrentValue.Value converted to a string.
            if (!value.Exists)
            {
                return Properties.Resources.DataDoesNotExist;
            }

            if (!value.IsAvailable)
            {
                return Properties.Resources.DataNotAvailable;
            }

            return value.CurrentValue.Value.ToString();
        }
    }
}
