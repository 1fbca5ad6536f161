using System.Globalization;

namespace BelneVel.Dtms.Common.Interfaces.Profinet
{
    /// <summary>
    /// interface for the DeviceStack containing all errors
    /// </summary>
    public interface IProvideLocalizableStrings
    {
        #region Methods

        /// <summary>
        /// Gets the localizable resources filename.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <returns>
        /// Name of the localizable resource.
        /// </returns>
        string GetLocalizableResourcesName(ushort errorNumber);

        /// <summary>
        /// Gets the localizable string.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <param name="culture">The culture.</param>
        string GetLocalizableString(string resourceName, CultureInfo culture);


        #endregion
    }
}
