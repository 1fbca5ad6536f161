using System;
using System.Linq;
using Syritia.ObjectStore.Model;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Reads and writes the named properties an object store object (e.g. a project's root) holds.
    /// </summary>
    internal static class CompositePropertyExtensions
    {
        /// <summary>
        /// The property of that name, or null when the object holds none.
        /// </summary>
        public static IProperty GetProperty(this IComposite composite, string propertyName)
        {
            if (composite == null)
            {
                throw new ArgumentNullException(nameof(composite));
            }

            return composite.Properties?.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.Ordinal));
        }

        /// <summary>
        /// Sets the value of the property of that name; the property is created when the object holds none yet.
        /// </summary>
        public static void SetPropertyValue(this IComposite composite, string propertyName, object value)
        {
            IProperty property = composite.GetProperty(propertyName);
            if (property != null)
            {
                property.Value = value;
            }
            else
            {
                composite.CreateProperty(propertyName, value);
            }
        }
    }
}
