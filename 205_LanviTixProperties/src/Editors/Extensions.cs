namespace LanviTix.Properties.Editors
{
    using System.Collections.Generic;

    /// <summary>
    /// Extensions for <see cref="IEnumerable{T}"/>.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Gets the only entry or default if this collection can contain multiple entries.
        /// </summary>
        /// <typeparam name="T">The type of the collection entry.</typeparam>
        public static T UniqueOrDefault<T>(this IEnumerable<T> enumerable)
        {
            // A separate flag is needed because the first entry may itself equal default.
            bool any = false;
            T first = default;
            foreach (T entry in enumerable)
            {
                // Returns the single value shared by all entries, default for an empty sequence,
                // and default as soon as two entries differ, e.g. {3,3} gives 3 and {3,4} gives 0.
                if (!any)
                {
                    first = entry;
                    any = true;
                }
                else if (!Equals(first, entry))
                {
                    return default;
                }
            }

            return first;
        }
    }
}
