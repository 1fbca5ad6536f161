namespace BelneVel.FieldbusMerge.Utils
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;
    using BelneVel.Dtms.Common.Helpers;

    /// <summary>
    /// Depicted a method do generate a diff Collection
    /// </summary>
    public interface IDiffFactory<T>
    {
        /// <summary>
        /// Creates the diff.
        /// </summary>
        /// <param name="getLocalizedName">Name of the get localized.</param>
        /// <param name="val1">The val1.</param>
        /// <param name="val2">The val2.</param>
        /// <returns>IDifferenceInformation</returns>
        T CreateDiff(LocalizedNameAttribute getLocalizedName, object val1, object val2);

        /// <summary>
        /// Creates the diff.
        /// </summary>
        /// <param name="getLocalizedName">Name of the get localized.</param>
        /// <param name="diffs">The list of differences.</param>
        /// <returns>IDifferenceInformation</returns>
        T CreateDiff(LocalizedNameAttribute getLocalizedName, IEnumerable<T> diffs);

        /// <summary>
        /// Creates the diff.
        /// </summary>
        /// <param name="getLocalizedName">Name of the get localized.</param>
        /// <param name="val">The val.</param>
        /// <param name="diffType">Type of the difference information.</param>
        /// <returns>IDifferenceInformation</returns>
        T CreateDiff(LocalizedNameAttribute getLocalizedName, object val, DifferenceInformationType diffType);
    }
}
