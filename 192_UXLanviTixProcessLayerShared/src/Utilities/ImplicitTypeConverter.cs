/*
 * Decides whether a boxed number of one C# numeric type may be widened implicitly to another, and
 * if so returns the widened value boxed as the target type. IsImplicitlyConvertible picks a
 * per-source helper by originalType. Each helper tests targetType against its own list of allowed
 * wider types, unboxes originalValue as exactly the source type, and assigns it to a local of the
 * target type, which performs the language's implicit numeric conversion. Every path that does not
 * convert sets targetValue to null and returns false, and nothing is shared between calls.
 */
using System;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Integer types are implicitly converted to wider types.
    /// </summary>
    public static class ImplicitTypeConverter
    {
        /// <summary>
        /// Determines whether source type can be implicitly converted to target type.
        /// </summary>
        /// <param name="originalType">Source value type.</param>
        /// <param name="originalValue">Source value to convert.</param>
        /// <param name="targetType">Target value type.</param>
        /// <param name="targetValue">Output target value.</param>
        /// <returns>true if implicit conversion is possible otherwise false.</returns>
        public static bool IsImplicitlyConvertible(Type originalType, object originalValue, Type targetType, out object targetValue)
        {
            /* https://msdn.microsoft.com/en-us/library/y5b434w4.aspx Numeric conversions */
            if (originalType == typeof(int))
            {
                // originalType must be the exact runtime type of originalValue. Unboxing a value
                // of any other type throws InvalidCastException, and a null originalValue throws
                // NullReferenceException once a target branch is taken.
                return CheckInt(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(float))
            {
                return CheckFloat(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(long))
            {
                return CheckLong(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(uint))
            {
                return CheckUint(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(ulong))
            {
                return CheckUlong(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(short))
            {
                return CheckShort(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(ushort))
            {
                return CheckUshort(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(byte))
            {
                return CheckByte(originalValue, targetType, out targetValue);
            }

            if (originalType == typeof(sbyte))
            {
                return CheckSbyte(originalValue, targetType, out targetValue);
            }

            // Any other source type, for example double, decimal or a non-numeric type, is
            // reported as not convertible. Same-type pairs such as int to int also return false,
            // because no helper lists its own type as a target.
            targetValue = null;
            return false;
        }

        #region Type conversion helpers

        /// <summary>
        /// Conversions for byte.
        /// </summary>
        private static bool CheckByte(object originalValue, Type targetType, out object targetValue)
        {
            // A byte (0 to 255) fits every wider integer type, signed or unsigned, as well as
            // float, double and decimal, so all nine targets are exact. sbyte is not a target
            // because it cannot hold 128 to 255.
            if (targetType == typeof(short))
            {
                // The declared type of the local carries out the widening, and boxing it
                // afterwards makes the runtime type of targetValue equal targetType; for example,
                // byte 200 becomes a boxed short 200.
                short converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(ushort))
            {
                ushort converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(int))
            {
                int converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(uint))
            {
                uint converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(long))
            {
                long converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(ulong))
            {
                ulong converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                float converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(double))
            {
                double converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (byte)originalValue;
                targetValue = converted;
                return true;
            }

            // Reached for any target not listed above, including byte itself and sbyte.
            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for float.
        /// </summary>
        private static bool CheckFloat(object originalValue, Type targetType, out object targetValue)
        {
            // A float widens only to double, and exactly: 0.1f becomes 0.100000001490116..., the
            // float's own binary value rather than 0.1.
            if (targetType == typeof(double))
            {
                double converted = (float)originalValue;
                targetValue = converted;
                return true;
            }

            // Every other target, including float itself and decimal, yields false.
            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for int.
        /// </summary>
        private static bool CheckInt(object originalValue, Type targetType, out object targetValue)
        {
            // int widens to long, float, double and decimal; no unsigned target is listed, since
            // negative ints would not fit.
            if (targetType == typeof(double))
            {
                // double holds every int exactly.
                double converted = (int)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(long))
            {
                long converted = (int)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                // float keeps 24 significant bits, so large ints are rounded: 16777217 becomes
                // 16777216.
                float converted = (int)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (int)originalValue;
                targetValue = converted;
                return true;
            }

            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for long.
        /// </summary>
        private static bool CheckLong(object originalValue, Type targetType, out object targetValue)
        {
            // long widens only to floating types and decimal; decimal is always exact.
            if (targetType == typeof(double))
            {
                // double is exact only up to 2^53, so 9007199254740993 becomes 9007199254740992,
                // and float rounds far sooner.
                double converted = (long)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                float converted = (long)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (long)originalValue;
                targetValue = converted;
                return true;
            }

            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for sbyte.
        /// </summary>
        private static bool CheckSbyte(object originalValue, Type targetType, out object targetValue)
        {
            // sbyte (-128 to 127) widens only to signed and floating/decimal targets, because
            // ushort, uint and ulong cannot hold negatives. The sign is kept, so -5 becomes short
            // -5.
            if (targetType == typeof(short))
            {
                short converted = (sbyte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(int))
            {
                int converted = (sbyte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(long))
            {
                long converted = (sbyte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                float converted = (sbyte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(double))
            {
                double converted = (sbyte)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (sbyte)originalValue;
                targetValue = converted;
                return true;
            }

            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for short.
        /// </summary>
        private static bool CheckShort(object originalValue, Type targetType, out object targetValue)
        {
            // short widens to int, long, float, double and decimal, and every short is held
            // exactly by each of them.
            if (targetType == typeof(int))
            {
                int converted = (short)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(long))
            {
                long converted = (short)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                float converted = (short)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(double))
            {
                double converted = (short)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (short)originalValue;
                targetValue = converted;
                return true;
            }

            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for uint.
        /// </summary>
        private static bool CheckUint(object originalValue, Type targetType, out object targetValue)
        {
            // uint (0 to 4294967295) fits long and ulong but not int. decimal and double are
            // exact, while float rounds above 2^24, so 4294967295 becomes 4294967296.
            if (targetType == typeof(long))
            {
                long converted = (uint)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(ulong))
            {
                ulong converted = (uint)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                float converted = (uint)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(double))
            {
                double converted = (uint)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (uint)originalValue;
                targetValue = converted;
                return true;
            }

            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for ulong.
        /// </summary>
        private static bool CheckUlong(object originalValue, Type targetType, out object targetValue)
        {
            // ulong goes only to floating types and decimal, since no integer type is wider.
            // 18446744073709551615 becomes about 1.8446744E+19 as float, while decimal keeps it
            // exactly.
            if (targetType == typeof(float))
            {
                float converted = (ulong)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(double))
            {
                double converted = (ulong)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (ulong)originalValue;
                targetValue = converted;
                return true;
            }

            targetValue = null;
            return false;
        }

        /// <summary>
        /// Conversions for unsigned short.
        /// </summary>
        private static bool CheckUshort(object originalValue, Type targetType, out object targetValue)
        {
            // ushort (0 to 65535) fits int, uint, long, ulong and every floating/decimal target
            // exactly. short is excluded because it tops out at 32767.
            if (targetType == typeof(int))
            {
                int converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(uint))
            {
                uint converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(long))
            {
                long converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(ulong))
            {
                ulong converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(float))
            {
                float converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(double))
            {
                double converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            if (targetType == typeof(decimal))
            {
                decimal converted = (ushort)originalValue;
                targetValue = converted;
                return true;
            }

            // Unlisted targets, including short and ushort itself, fall through to failure.
            targetValue = null;
            return false;
        }

        #endregion
    }
}
