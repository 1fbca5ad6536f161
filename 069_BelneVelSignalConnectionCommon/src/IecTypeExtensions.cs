using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Properties of the IEC data types that the signal connection reads.
    /// </summary>
    public static class IecTypeExtensions
    {
        /// <summary>
        /// True for the signed types: the signed integers (SINT, INT, DINT, LINT) and the floating
        /// point types (REAL, LREAL).
        /// </summary>
        public static bool IsSigned(this IecType dataType)
        {
            switch (dataType)
            {
                case IecType.SInt:
                case IecType.Int:
                case IecType.DInt:
                case IecType.LInt:
                case IecType.Real:
                case IecType.LReal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
