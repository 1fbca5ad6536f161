namespace Syritia.Online.Services
{
    /// <summary>
    /// Converts online values to and from text for an item's data type; unsupported types throw
    /// <see cref="System.NotSupportedException"/>.
    /// </summary>
    public interface IValueConversionService
    {
        object FromString(string text, OnlineItemDescriptor item);

        string ToString(object value, OnlineItemDescriptor item);

        /// <summary>
        /// The value in engineering units, empty when the item has none.
        /// </summary>
        string ToEUString(object value, OnlineItemDescriptor item);
    }
}
