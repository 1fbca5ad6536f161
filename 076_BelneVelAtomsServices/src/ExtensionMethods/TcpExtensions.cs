namespace BelneVel.AtomsServices.ExtensionMethods
{
    using BelneVel.Atoms;
    using BelneVel.Atoms.Kinematic;

    /// <summary>
    /// Extension methods to help identifing a calibration pin.
    /// </summary>
    public static class TcpExtensions
    {
        /// <summary>
        /// Identifier to distinguish a rest derived from RefTcp.
        /// </summary>
        public const string IsRefPinProperty = "IsRefPin";

        /// <summary>
        /// DisplayName of ReferencePin
        /// </summary>
        public const string RefPinName = "REF_PIN";

        /// <summary>
        /// CeckProperty for measurementPin
        /// </summary>
        public const string IsMeasurementPinProperty = "IsMeasurementPin";

        /// <summary>
        /// Name of the legacy Measruement pin
        /// </summary>
        public const string MeasurementPinName = "Measurement Pin";

        /// <summary>
        /// A value indicating whether the [geometric tcp] is a ref pin.
        /// </summary>
        /// <param name="tcp">The [geometric tcp].</param>
        /// <returns>A value indicating whether the [geometric tcp] is a ref pin.</returns>
        public static bool IsRefPin(this IGeometricTcp tcp)
        {
            // A missing property counts as not a reference pin, so the flag is never read when
            // absent.
            return tcp.ContainsProperty(IsRefPinProperty) && tcp.GetPropertyValue<bool>(IsRefPinProperty);
        }

        /// <summary>
        /// Set the flag IsRefPin to the desired state for the submitted tcp.
        /// </summary>
        /// <param name="tcp">The tcp description.</param>
        /// <param name="isRefPin">A boolean value to indicate if the tcp is or is not a reference pin.</param>
        public static void SetRefPinFlag(this IGeometricTcp tcp, bool isRefPin)
        {
            // Writes the flag through CreateProperty whether or not the property already exists.
            tcp.CreateProperty<bool>(IsRefPinProperty, isRefPin);
        }

        /// <summary>
        /// Determines whether [is measurement pin] [the specified tcp].
        /// </summary>
        /// <param name="tcp">The TCP.</param>
        /// <returns><c>true</c> if [is measurement pin] [the specified tcp]; otherwise, <c>false</c>.</returns>
        public static bool IsMeasurementPin(this IGeometricTcp tcp)
        {
            // The property flag takes precedence; a tcp without properties is still checked by its
            // display name.
            if (tcp.PropertiesRoot != null && tcp.PropertiesRoot.GetValue(IsMeasurementPinProperty, false))
            {
                return true;
            }

            // legacy check by display name
            return tcp.DisplayName != null && tcp.DisplayName == MeasurementPinName;
        }

        /// <summary>
        /// Set the flag IsMeasurementPin to the desired state for the submitted tcp.
        /// </summary>
        /// <param name="tcp">The tcp description.</param>
        /// <param name="isMeasurementPin">A boolean value to indicate if the tcp is or is not a measurement pin.</param>
        public static void SetMeasurementPinFlag(this IGeometricTcp tcp, bool isMeasurementPin)
        {
            // Without properties the flag is silently not stored, so IsMeasurementPin then relies
            // on the display name alone.
            if (tcp.PropertiesRoot != null)
            {
                tcp.PropertiesRoot.SetValue(IsMeasurementPinProperty, isMeasurementPin);
            }
        }
    }
}
