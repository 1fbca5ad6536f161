/*
 * Declares lookups of strings, icons and images by resource id. Each has overloads that add a
 * culture, a throw flag, a default value or, for icons, a size. The shown CommonResourceService
 * returns the id itself from GetString(resourceId) when nothing is found, and null from the
 * throw-flag overloads when the flag is false.
 */
using System.Drawing;
using System.Globalization;

namespace Syritia.Components
{
    /// <summary>
    /// Strings, icons and images of the common resources; an id "name@system" reads from one named resource.
    /// </summary>
    public interface ICommonResourceService2
    {
        string GetString(string resourceId);

        string GetString(string resourceId, string defaultValue);

        string GetString(string resourceId, bool throwIfNotFound);

        string GetString(string resourceId, CultureInfo culture);

        string GetString(string resourceId, string defaultValue, CultureInfo culture);

        string GetString(string resourceId, bool throwIfNotFound, CultureInfo culture);

        Icon GetIcon(string resourceId);

        Icon GetIcon(string resourceId, bool throwIfNotFound);

        /// <summary>
        /// In CommonResourceService a size-taking call returns only an icon of exactly that size.
        /// </summary>
        Icon GetIcon(string resourceId, int width, int height);

        Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound);

        Icon GetIcon(string resourceId, CultureInfo culture);

        Icon GetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture);

        Icon GetIcon(string resourceId, int width, int height, CultureInfo culture);

        Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture);

        Image GetImage(string resourceId);

        Image GetImage(string resourceId, bool throwIfNotFound);

        Image GetImage(string resourceId, CultureInfo culture);

        Image GetImage(string resourceId, bool throwIfNotFound, CultureInfo culture);
    }
}
