/*
 * Converts interpreter values to requested CLR types and maps KRL data types to the CLR types that
 * represent them. Structure and array values pass through unchanged whatever the target.
 * Converting a double to int rounds half away from zero, so 2.5 gives 3 and -2.5 gives -3. Any
 * other conversion goes through Convert.ChangeType with the invariant culture.
 */
using System;
using System.Globalization;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter
{
    public static class KrlConvert
    {
        public static object? ChangeType(object? value, Type targetType)
        {
            // Structure and array values are returned unconverted, even when the target type
            // differs.
            if (value is IStructure || value is IArray)
                return value;

            // Convert.ChangeType would round 2.5 to 2 (to even); this rounds it to 3.
            if (targetType == typeof(int) && value is double d)
                return (int) Math.Round(d, MidpointRounding.AwayFromZero);

            return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }

        public static T ChangeType<T>(object? value)
        {
            var type = typeof(T);

            // A value that already has type T is returned without conversion.
            if (value is T typedValue)
                return typedValue;

            // For a Nullable<T> target, null becomes default (null), and any other value is
            // converted to the underlying type through the non-generic overload, so its
            // pass-through and rounding rules apply.
            var underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
            {
                if (value == null)
                    return default(T);

                return (T) ChangeType(value, underlyingType);
            }

            if (value is double dblValue && type == typeof(int))
            {
                // The rounded double is already whole, so Convert adds no further rounding; a
                // value outside the int range throws OverflowException.
                return (T) System.Convert.ChangeType(
                    Math.Round(dblValue, MidpointRounding.AwayFromZero),
                    TypeCode.Int32, 
                    CultureInfo.InvariantCulture);
            }
            
            return (T) System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the representing type for the given <paramref name="krlDataType"/>.
        /// </summary>
        public static Type GetTargetClrType(IKrlDataType krlDataType)
        {
            if (krlDataType == null)
                return null;

            // Base data types are checked first and mapped through the enum overload, which
            // returns null for base types it does not list.
            if (krlDataType is IKrlBaseDataType baseDataType)
                return GetTargetClrType(baseDataType.Type);

            if (krlDataType.IsStruc())
                return typeof(IStructure);
            if (krlDataType.IsEnum())
                return typeof(EnumValue);
            if (krlDataType.IsArray())
                return typeof(IArray);

            return null;
        }

        private static Type GetTargetClrType(BaseTypeEnum baseType)
        {
            switch (baseType)
            {
                case BaseTypeEnum.Bool:
                    return typeof(bool);
                case BaseTypeEnum.Char:
                    return typeof(char);
                case BaseTypeEnum.Integer:
                    return typeof(int);
                case BaseTypeEnum.Real:
                    return typeof(double);
                case BaseTypeEnum.String:
                    return typeof(string);
                // Frames, positions, axis values and the motion data types are all represented as
                // structures.
                case BaseTypeEnum.Frame:
                case BaseTypeEnum.E6Axis:
                case BaseTypeEnum.E6Pos:
                case BaseTypeEnum.Axis:
                case BaseTypeEnum.FDAT:
                case BaseTypeEnum.LDAT:
                case BaseTypeEnum.PDAT:
                case BaseTypeEnum.Pos:
                    return typeof(IStructure);
            }

            return null;
        }
    }
}
