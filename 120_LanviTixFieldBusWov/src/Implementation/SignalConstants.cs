/*
 * String names for four signal adapters, kept as compile-time constants.
 */
namespace LanviTix.FieldBus.Wov.Implementation
{
    /// <summary>
    /// Signal adapter identifiers.
    /// </summary>
    internal static class SignalConstants
    {
        public const string FdtSignalAdapter = "FdtSignalAdapter";

        public const string KrcIoAdapter = "KrcIoAdapter";

        public const string KrcVariablesAdapter = "KrcVariablesAdapter";

        /// <summary>
        /// The stored value begins with uppercase "MP", unlike the member name.
        /// </summary>
        public const string MpSignalAdapter = "MPSignalAdapter";
    }
}
