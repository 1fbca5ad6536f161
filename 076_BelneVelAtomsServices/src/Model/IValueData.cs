namespace BelneVel.AtomsServices.Model
{
    /// <summary>
    /// Base value data interface to visualize complex and custom type values which supports IDataErrorInfo and INotifyPropertyChanged.
    /// </summary>
    public interface IValueData : System.ComponentModel.IDataErrorInfo, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the value data name. Will be populated for each UXControl.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the description for the tooltips.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; }

        /// <summary>
        /// Gets the current TextValue in a text representation. This value could also be a error. So be carefull
        /// to use this value for anything without checking for value errors.
        /// </summary>
        /// <value>
        /// The value data.
        /// </value>
        string TextValue { get; set; }

        /// <summary>
        /// Gets the default text value.
        /// </summary>
        /// <value>
        /// The default text value.
        /// </value>
        string DefaultTextValue { get; }

        /// <summary>
        /// Gets the unit value.
        /// </summary>
        /// <value>
        /// The unit value.
        /// </value>
        string Unit { get; set; }

        /// <summary>
        /// Gets a value indicating whether [has error].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has error]; otherwise, <c>false</c>.
        /// </value>
        bool HasError { get; }

        /// <summary>
        /// Gets a value indicating whether [value has changed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [value has changed]; otherwise, <c>false</c>.
        /// </value>
        bool ValueHasChanged { get; }

        /// <summary>
        /// Occurs when [value changed].
        /// </summary>
        [JetBrains.Annotations.UsedImplicitly]
        event System.EventHandler<System.EventArgs> ValueChanged;
    }
}
