namespace BelneVel.SafetyConfig.SafetyProducts
{
    using BelneVel.CoreUtil.Attributes;
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    ///     Static class that contains helper methods for SafetyProductEnum.
    /// </summary>
    public static class SafetyProduct
    {
        #region Constants and Fields

        /// <summary>
        ///     Defines the Safe Operation option ID.
        /// </summary>
        private const string SafeOperationOptionId = "SafeOperation";

        /// <summary>
        ///     Defines the Safe Range Monitoring option ID.
        /// </summary>
        private const string SafeRangeMonitoringOptionId = "SafeRangeMonitoring";

        /// <summary>
        ///     Defines the Safe Single Brake option ID.
        /// </summary>
        private const string SafeSingleBrakeOptionId = "SafeSingleBrake";

        /// <summary>
        ///     Defines the Safe Velocity Monitoring option ID.
        /// </summary>
        private const string SafeVelocityMonitoringId = "SafeVelocityMonitoring";

        #endregion

        #region Public Methods

        /// <summary>
        ///     Gets the identifier of the specified safety product.
        /// </summary>
        /// <param name="safetyProduct">
        ///     The safety product.
        /// </param>
        /// <returns>
        ///     the identifier of the product
        /// </returns>
        [ExcludeFromAutomaticTestAttribute]
        public static string GetIdentifier(SafetyProductEnum safetyProduct)
        {
            // None and any unlisted value give an empty string rather than an exception.
            switch (safetyProduct)
            {
                case SafetyProductEnum.SafeOperation:
                    return SafeOperationOptionId;

                case SafetyProductEnum.SafeRangeMonitoring:
                    return SafeRangeMonitoringOptionId;

                case SafetyProductEnum.SafeSingleBrake:
                    return SafeSingleBrakeOptionId;

                case SafetyProductEnum.SafeVelocityMonitoring:
                    return SafeVelocityMonitoringId;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        ///     Gets the minimum product version.
        /// </summary>
        /// <param name="product">
        ///     The product.
        /// </param>
        /// <param name="firmwareVersion">
        ///     The firmware version.
        /// </param>
        /// <returns>
        ///     The minimum product version.
        /// </returns>
        public static Version GetMinProductVersion(SafetyProductEnum product, Version firmwareVersion)
        {
            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            // Only major version 8 is mapped. Any other major returns null, which
            // IsCompatibleProduct treats as incompatible.
            if (firmwareVersion.Major != 8)
            {
                return null;
            }

            switch (product)
            {
                case SafetyProductEnum.SafeSingleBrake:

                    // SafeSingleBrake has fixed versions for 8.3 (1.0) and 8.4 (1.1).
                    if (firmwareVersion.Minor == 3)
                    {
                        return new Version(1, 0);
                    }

                    if (firmwareVersion.Minor == 4)
                    {
                        return new Version(1, 1);
                    }

                    // Minors 3 and 4 have already returned, so this catches only minors below 3,
                    // which have no SafeSingleBrake version.
                    if (firmwareVersion.Minor <= 4)
                    {
                        return null;
                    }

                    // From 8.5 on, the product minor is one less than the firmware minor: firmware
                    // 8.6 gives 3.5.
                    return new Version(3, firmwareVersion.Minor - 1);

                case SafetyProductEnum.SafeRangeMonitoring:
                case SafetyProductEnum.SafeVelocityMonitoring:
                case SafetyProductEnum.SafeOperation:
                    // Firmware 8.7 gives 3.6. Firmware 8.0 has no product version, so null is
                    // returned rather than passing -1 as the minor.
                    if (firmwareVersion.Minor < 1)
                    {
                        return null;
                    }

                    return new Version(3, firmwareVersion.Minor - 1);

                default:
                    // None and unlisted products have no minimum version.
                    return null;
            }
        }

        /// <summary>
        ///     Determines whether the specified product version is compatible with the firmware version.
        /// </summary>
        /// <param name="product">
        ///     The product.
        /// </param>
        /// <param name="productVersion">
        ///     The product version.
        /// </param>
        /// <param name="firmwareVersion">
        ///     The firmware version.
        /// </param>
        /// <returns>
        ///     <c>True</c> if the specified product version is compatible with the firmware version, otherwise  <c>false</c> .
        /// </returns>
        public static bool IsCompatibleProduct(
            SafetyProductEnum product,
            Version productVersion,
            Version firmwareVersion)
        {
            if (productVersion == null)
            {
                throw new ArgumentNullException("productVersion");
            }

            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            var minProductVersion = GetMinProductVersion(product, firmwareVersion);

            // A null minimum means no known pairing for this product and firmware, so it is
            // reported as incompatible.
            if (minProductVersion == null)
            {
                return false;
            }

            // Build and revision are ignored, and major and minor must match exactly rather than
            // be at least the minimum. Firmware 8.6 accepts product 3.5.2 but rejects 3.6.
            return (minProductVersion.Major == productVersion.Major)
                   && (minProductVersion.Minor == productVersion.Minor);
        }

        /// <summary>
        ///     Determines whether a safety parameter is available for the specific safety product.
        /// </summary>
        /// <param name="product">
        ///     The safety product.
        /// </param>
        /// <param name="safetyProductParameterIds">
        ///     The regular expressions of the safety product parameter ids.
        /// </param>
        /// <param name="parameterId">
        ///     The parameter id.
        /// </param>
        /// <returns>
        ///     <c>true</c> if the safety parameter is available for the specific safety product, otherwise <c>false</c> .
        /// </returns>
        public static bool IsParameterAvailable(
            SafetyProductEnum product,
            ISafetyProductParameterIds safetyProductParameterIds,
            string parameterId)
        {
            if (safetyProductParameterIds == null)
            {
                throw new ArgumentNullException("safetyProductParameterIds");
            }

            if (parameterId == null)
            {
                throw new ArgumentNullException("parameterId");
            }

            // SafeOperation skips the lists entirely. Unlike GetIdentifier, an unlisted enum value
            // throws here.
            switch (product)
            {
                case SafetyProductEnum.None:
                    return IsParameterAvailableInOption(parameterId, safetyProductParameterIds.None);

                case SafetyProductEnum.SafeOperation:

                    // such an option is always available
                    return true;

                case SafetyProductEnum.SafeRangeMonitoring:
                    return IsParameterAvailableInOption(parameterId, safetyProductParameterIds.SafeRangeMonitoring);

                case SafetyProductEnum.SafeSingleBrake:
                    return IsParameterAvailableInOption(parameterId, safetyProductParameterIds.SafeSingleBrake);

                case SafetyProductEnum.SafeVelocityMonitoring:
                    return IsParameterAvailableInOption(parameterId, safetyProductParameterIds.SafeVelocityMonitoring);

                default:
                    throw new InvalidOperationException($"Unsupported safety option: {product}");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether a safety parameter is in a safety product option available.
        /// </summary>
        /// <param name="parameterId">
        ///     The parameter id.
        /// </param>
        /// <param name="ids">
        ///     The regular expressions of the safety product parameter ids.
        /// </param>
        /// <returns>
        ///     <c>true</c> if the safety parameter is available for the safety product, otherwise <c>false</c> .
        /// </returns>
        private static bool IsParameterAvailableInOption(string parameterId, System.Collections.Generic.IEnumerable<string> ids)
        {
            // Each pattern is compiled on every call, and IsMatch succeeds on a substring match.
            // An empty list yields false.
            return ids.Any(x => new Regex(x).IsMatch(parameterId));
        }

        #endregion
    }
}
