namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Rules of user defined fieldbus signals (sub-signals of a channel the user split, renamed or regrouped).
    /// </summary>
    public static class UserDefinedFdtSignalExtensions
    {
        /// <summary>
        /// True when the user defined signal is its source channel unchanged: same start, same width, same name and
        /// byte order, so it adds nothing to the channel.
        /// </summary>
        public static bool EqualsOriginalSignal(this IUserDefinedFdtSignal signal)
        {
            var original = signal?.OriginalSignal;
            if (original == null)
            {
                return false;
            }

            return signal.Offset == 0
                && signal.UsedBitWidth == original.UsedBitWidth
                && signal.SwappedBytes == original.SwappedBytes
                && string.Equals(signal.Name, original.Name, System.StringComparison.Ordinal);
        }
    }
}
