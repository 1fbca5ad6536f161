/*
 * Sorts PROFINET data types into the linear fixed-point, normalized and time-constant families
 * that ResolutionStepper switches on. It also tests whether a boxed object holds a built-in
 * numeric value, and compares doubles within a fixed absolute tolerance.
 */
namespace BelneVel.Dtms.Profinet.Types
{
    using System;
    using Xml.Gsdml.Enumerations;


    public static class NumericsExtension
    {
        /// <summary>
        /// The tolerance is absolute, not relative. For magnitudes around 1e6 the gap between
        /// adjacent doubles is already about 1e-10, so DoubleEquals behaves as exact equality
        /// there.
        /// </summary>
        private const double Tolerance = 1.0E-15;

        public static bool DoubleEquals(double x, double y)
        {
            // The comparison is strict, so two values exactly 1e-15 apart count as unequal.
            return Math.Abs(x - y) < Tolerance;
        }

        public static bool IsLinearFixedPointType(this ProfinetDataType value)
        {
            return value == ProfinetDataType.E2 || value == ProfinetDataType.C4 || value == ProfinetDataType.Unipolar2_16;
        }

        public static bool IsNormalizedVariable(this ProfinetDataType dataType)
        {
            return dataType == ProfinetDataType.X2 || dataType == ProfinetDataType.X4 || dataType == ProfinetDataType.N2 || dataType == ProfinetDataType.N4;
        }

        /// <summary>
        /// A null obj is not handled: the GetType call inside the helpers throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsNumericType(this object obj)
        {
            return obj.IsFloatingPointNumeric() || obj.IsFixedPointNumeric();
        }

        public static bool IsTimeConstantType(this ProfinetDataType dataType)
        {
            return dataType == ProfinetDataType.R2 || dataType == ProfinetDataType.T2 || dataType == ProfinetDataType.D2 || dataType == ProfinetDataType.T4;
        }

        private static bool IsFixedPointNumeric(this object o)
        {
            // Type.GetTypeCode reports an enum's underlying integer type, so a boxed enum value
            // counts as fixed-point numeric here. Char and Boolean do not.
            TypeCode typeCode = Type.GetTypeCode(o.GetType());
            switch (typeCode)
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return true;

                default:
                    return false;
            }
        }

        private static bool IsFloatingPointNumeric(this object o)
        {
            TypeCode typeCode = Type.GetTypeCode(o.GetType());
            switch (typeCode)
            {
                case TypeCode.Single:
                case TypeCode.Double:
                // Decimal is grouped with the floating-point types, so IsNumericType accepts it
                // too.
                case TypeCode.Decimal:
                    return true;

                default:
                    return false;
            }
        }
    }
}
