namespace BelneVel.AtomsServices.Model
{
    /// <summary>
    /// Value data with generic types, which supports IDataErrorInfo and INotifyPropertyChanged.
    /// I decided to use a generic type, because it gives you a more sophisticated access to the underlying value.
    /// </summary>
    public interface ITypedValueData<T> : IValueData
    {
        /// <summary>
        /// Gets the default value of the value data.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        T DefaultValue { get; }

        /// <summary>
        /// Gets and sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        T Value { get; set; }
    }
}
