/*
 * Turns CLR values into KRL constant objects: each typed overload wraps its value in one constant
 * class, and the object overload checks the runtime type and forwards to the matching typed
 * overload, so callers holding only an object, such as ConstantAggregate reading property values,
 * get the same result as a typed call.
 */
using System;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public static class ConstantFactory
    {
        public static IConstant CreateConstant(bool constantValue)
        {
            return new ConstantBool(constantValue);
        }

        /// <summary>
        ///     Creates an instance of the appropriate constant.
        /// </summary>
        /// <param name="constantValue">The value to be converted to a constant.</param>
        public static IConstant CreateConstant(int constantValue)
        {
            return new ConstantInteger(constantValue);
        }


        /// <summary>
        ///     Creates an instance of the appropriate constant.
        /// </summary>
        /// <param name="constantValue">The value to be converted to a constant.</param>
        public static IConstant CreateConstant(double constantValue)
        {
            return new ConstantReal(constantValue);
        }

        public static IConstant CreateConstant(string constantValue)
        {
            return new ConstantString(constantValue);
        }

        public static IConstant CreateConstant(Aggregate constantValue)
        {
            return new ConstantAggregate(constantValue);
        }

        public static IConstant CreateConstant(Enum constantValue)
        {
            // The enum's ToString name gets a leading "#", so a member named Red becomes "#Red".
            return new ConstantEnum("#" + constantValue);
        }

        public static IConstant CreateConstant(object constantValue)
        {
            // Null has no runtime type to dispatch on, so it is rejected before GetType is called.
            if (constantValue == null)
            {
                throw new ArgumentNullException("constantValue");
            }
            var type = constantValue.GetType();
            if (type.IsEnum)
            {
                return CreateConstant((Enum) constantValue);
            }
            // This is an exact type comparison, so a subclass of Aggregate is not matched here and
            // ends in the NotSupportedException.
            if (type == typeof (Aggregate))
            {
                return CreateConstant((Aggregate) constantValue);
            }
            if (type == typeof (string))
            {
                return CreateConstant((string) constantValue);
            }
            // Only int, double, char and bool are handled; other primitives such as long, float or
            // byte fall through to the NotSupportedException.
            if (type.IsPrimitive)
            {
                if (type == typeof (int))
                {
                    return CreateConstant((int) constantValue);
                }
                if (type == typeof (double))
                {
                    return CreateConstant((double) constantValue);
                }
                if (type == typeof (char))
                {
                    // No char overload exists, so this call binds to the int overload and yields a
                    // ConstantInteger holding the character code, e.g. 'A' becomes 65.
                    return CreateConstant((char) constantValue);
                }
                if (type == typeof (bool))
                {
                    return CreateConstant((bool) constantValue);
                }
            }
            throw new NotSupportedException(string.Format("Type \"{0}\" cannot convert to constant!", type.Name));
        }
    }
}
