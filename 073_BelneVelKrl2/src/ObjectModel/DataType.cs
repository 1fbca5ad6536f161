/*
 * Base for all KRL data types, with shared None and Unknown instances and default answers that
 * subclasses override. Assignability from a data type defaults to Equals. Expression and
 * logical-expression checks first compute the resulting type, with this type passed in, and then
 * reuse that check. Constants are rejected unless a subclass overrides the check. The extension
 * class answers base-type questions by matching BaseDataType's Type, so a CustomDataType never
 * counts as any of them.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    public abstract class DataType : KrlElement, IKrlDataType
    {
        /// <summary>
        /// These instances are created once and shared by every caller.
        /// </summary>
        public static IKrlDataType None { get; } = new BaseDataType(BaseTypeEnum.None);

        public static IKrlDataType Unknown { get; } = new BaseDataType(BaseTypeEnum.Unknown);

        public abstract string GetName();

        public abstract bool IsUnknown();

        public override object Clone()
        {
            // Every data type that does not override Clone throws when copied.
            throw new NotSupportedException("DataTypes can not be cloned yet");
        }

        public virtual object GetDefaultValue()
        {
            // The default value is the integer 0 unless a subclass overrides it.
            return 0;
        }

        public virtual bool IsAssignableFrom(IKrlDataType dataType)
        {
            return Equals(dataType);
        }

        public virtual bool IsAssignableFrom(IKrlExpression expression)
        {
            // The expression's result type is computed with this type passed in, before the
            // equality-based check runs on it.
            IKrlDataType resultingType = expression.GetResultingType(this);
            return IsAssignableFrom(resultingType);
        }

        public virtual bool IsAssignableFrom(IKrlLogicalExpression logicalExpression)
        {
            IKrlDataType resultingType = logicalExpression.GetDataType(this);
            return IsAssignableFrom(resultingType);
        }

        public virtual bool IsAssignableFrom(IKrlConstant constant)
        {
            return false;
        }

        public virtual bool IsEnum()
        {
            return false;
        }

        public virtual bool IsArray()
        {
            return false;
        }

        public virtual bool IsNumeric()
        {
            return false;
        }

        public virtual bool IsStruc()
        {
            return false;
        }
    }

    public static class DataTypeExtensions
    {
        public static bool IsAxis(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Axis);
        }

        public static bool IsBool(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Bool);
        }

        public static bool IsChar(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Char);
        }

        public static bool IsCharArray(this IKrlDataType dataType)
        {
            // Only an ArrayOf whose element type equals BaseDataType.Char qualifies, so a plain
            // CHAR does not.
            return dataType is ArrayOf arrayOf && Equals(arrayOf.ElementType, BaseDataType.Char);
        }

        public static bool IsE3Pos(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.E3Pos);
        }

        public static bool IsE3Axis(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.E3Axis);
        }

        public static bool IsE6Axis(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.E6Axis);
        }

        public static bool IsE6Pos(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.E6Pos);
        }

        public static bool IsFrame(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Frame);
        }

        public static bool IsInt(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Integer);
        }

        public static bool IsNone(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.None);
        }

        public static bool IsPos(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Pos);
        }

        public static bool IsReal(this IKrlDataType dataType)
        {
            return dataType.HasBaseTypeEnum(BaseTypeEnum.Real);
        }

        private static bool HasBaseTypeEnum(this IKrlDataType dataType, BaseTypeEnum expectedType)
        {
            // A match needs a BaseDataType instance with exactly the expected enum value. Any
            // other IKrlDataType, null included, gives false.
            return dataType is BaseDataType baseType && baseType.Type == expectedType;
        }
    }
}
