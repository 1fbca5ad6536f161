namespace EcMasterDotNet
{
    /// <summary>
    /// Sizes shared by the managed types and the native master's structures.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Length of the inline text buffers (names of adapters, slaves and objects, looked-up
        /// texts), terminator included.
        /// </summary>
        public const int nMaxLookupBuffLen = 256;
    }
}
