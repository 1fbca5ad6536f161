namespace UX.LanviTix.ProcessLayer.Common.General.Extensions
{
    /// <summary>
    /// The cast the other version's property providers chain onto descriptors and properties.
    /// </summary>
    public static class ObjectCastExtensions
    {
        /// <summary>The object as the type asked for; an object of another type fails with an invalid cast.</summary>
        public static T As<T>(this object value)
        {
            return (T)value;
        }
    }
}
