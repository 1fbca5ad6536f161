namespace BelneVel.AtomsServices.Model
{
    using System;

    /// <summary>
    /// Value data with generic types and min and max value which supports IDataErrorInfo and INotifyPropertyChanged.
    /// The T will be constraint to a numeric value, so in most of the cases decimal will be enough.
    /// I decided to use a generic type, because it gives you a more sophisticated access to the underlying value.
    /// </summary>
    public interface IComparableTypedValueData<T> : ITypedValueData<T>
        where T : IComparable<T>, IConvertible
    {
        /// <summary>
        /// Gets the max value. Min and max are use to check errors and also use for revalidation purpose.
        /// </summary>
        /// <value>
        /// The max.
        /// </value>
        T MaxValue { get; }

        /// <summary>
        /// Gets the min value. Min and max are use to check errors and also use for revalidation purpose.
        /// </summary>
        /// <value>
        /// The min.
        /// </value>
        T MinValue { get; }
    }
}
