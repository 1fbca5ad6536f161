namespace BelneVel.AtomsServices.Model
{
    /// <summary>
    /// Value data with generic types and enumeration values which supports IDataErrorInfo and INotifyPropertyChanged.
    /// This will lead to a list which can be displayed.
    /// </summary>
    public interface IEnumValueData<T> : ITypedValueData<T>
    {
        /// <summary>
        /// Gets the enum values to choose from.
        /// </summary>
        /// <value>
        /// The enum values.
        /// </value>
        T[] EnumValues { get; }

        /// <summary>
        /// This update allows to change the enum values dynamically.
        /// </summary>
        void UpdateEnumValues(T[] newEnumValues);
    }
}
