/*
 * Models the built-in KRL data types as one class keyed by a BaseTypeEnum value, giving each type
 * a KRL spelling, a default value and assignability rules used in type checks. FromString maps
 * source text to one of the shared static instances, and GetName and ToKrl print those instances
 * back. Equality and hashing rest only on Type, so a fresh instance from GetAll or Clone equals
 * the shared instance with the same Type. Assignability works at two levels: against a constant it
 * goes by the constant's class, and against another data type it goes by numeric, Cartesian and
 * axis families.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;

namespace BelneVel.Krl2.ObjectModel
{
    public class BaseDataType : DataType, IKrlBaseDataType
    {
        public BaseDataType(BaseTypeEnum baseType)
        {
            this.Type = baseType;
        }

        /// <summary>
        /// Copies Type and the four source-position values, so the copy equals the original through
        /// Equals but can be given its own position.
        /// </summary>
        public override object Clone()
        {
            return new BaseDataType(this.Type)
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
            };
        }

        /// <summary>
        /// Gives the KRL keyword for the type, and String shares CHAR with Char. Any member without
        /// a case here, such as None or PrimitiveAtom, gives an empty string.
        /// </summary>
        public override string GetName()
        {
            switch (this.Type)
            {
                case BaseTypeEnum.Axis:
                    return "AXIS";
                case BaseTypeEnum.Bool:
                    return "BOOL";
                case BaseTypeEnum.Char:
                    return "CHAR";
                case BaseTypeEnum.String:
                    return "CHAR";
                case BaseTypeEnum.E3Axis:
                    return "E3Axis";
                case BaseTypeEnum.E3Pos:
                    return "E3Pos";
                case BaseTypeEnum.E6Axis:
                    return "E6AXIS";
                case BaseTypeEnum.E6Pos:
                    return "E6POS";
                case BaseTypeEnum.Frame:
                    return "FRAME";
                case BaseTypeEnum.Call_Stack:
                    return "CALL_STACK";
                case BaseTypeEnum.Integer:
                    return "INT";
                case BaseTypeEnum.Pos:
                    return "POS";
                case BaseTypeEnum.Real:
                    return "REAL";
                case BaseTypeEnum.Unknown:
                    return "Unknown";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// String prints as CHAR, and every other type prints its GetName value, so None prints as
        /// an empty string.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            if (this.Type == BaseTypeEnum.String)
            {
                return "CHAR";
            }

            return this.GetName();
        }

        /// <summary>
        /// These are the instances FromString hands out and share with every caller. Type has a
        /// public setter, so assigning it on one of them changes the type for every holder of that
        /// instance.
        /// </summary>
        public static readonly BaseDataType Axis = new BaseDataType(BaseTypeEnum.Axis);
        public static readonly BaseDataType Bool = new BaseDataType(BaseTypeEnum.Bool);
        public static readonly BaseDataType CallStack = new BaseDataType(BaseTypeEnum.Call_Stack);
        public static readonly BaseDataType Char = new BaseDataType(BaseTypeEnum.Char);
        public static readonly BaseDataType E3Axis = new BaseDataType(BaseTypeEnum.E3Axis);
        public static readonly BaseDataType E3Pos = new BaseDataType(BaseTypeEnum.E3Pos);
        public static readonly BaseDataType E6Axis = new BaseDataType(BaseTypeEnum.E6Axis);
        public static readonly BaseDataType E6Pos = new BaseDataType(BaseTypeEnum.E6Pos);
        public static readonly BaseDataType Frame = new BaseDataType(BaseTypeEnum.Frame);
        public static readonly BaseDataType Int = new BaseDataType(BaseTypeEnum.Integer);
        public static readonly BaseDataType Pos = new BaseDataType(BaseTypeEnum.Pos);
        public static readonly BaseDataType Real = new BaseDataType(BaseTypeEnum.Real);
        public static readonly BaseDataType String = new BaseDataType(BaseTypeEnum.String);

        /// <summary>
        /// Uses the enum member name rather than the KRL keyword: Integer gives "Integer" here but
        /// "INT" from GetName.
        /// </summary>
        public string Name
        {
            get { return Enum.GetName(typeof(BaseTypeEnum), this.Type); }
        }

        public BaseTypeEnum Type { get; set; }

        /// <summary>
        /// Matches after upper-casing the input, so "int", "Int" and "INTEGER" all give the shared
        /// Int instance. STRING maps to Char, not String. Any unlisted text, including an empty
        /// string, falls back to None, and a null argument throws from ToUpper.
        /// </summary>
        public static IKrlDataType FromString(string dataType)
        {
            switch (dataType.ToUpper())
            {
                case "AXIS":
                    return Axis;
                case "BOOL":
                    return Bool;
                case "CHAR":
                    return Char;
                case "E3AXIS":
                    return E3Axis;
                case "E3POS":
                    return E3Pos;
                case "E6AXIS":
                    return E6Axis;
                case "E6POS":
                    return E6Pos;
                case "FRAME":
                    return Frame;
                case "CALL_STACK":
                    return CallStack;
                case "INTEGER":
                    return Int;
                case "INT":
                    return Int;
                case "POS":
                    return Pos;
                case "REAL":
                    return Real;
                case "STRING":
                    return Char;
                case "UNKNOWN":
                    return Unknown;
                default:
                    return None;
            }
        }

        /// <summary>
        /// Yields a new instance for every BaseTypeEnum value, including None, Unknown and
        /// PrimitiveAtom, rather than the shared statics. Equality uses only Type, so each still
        /// equals its matching static.
        /// </summary>
        public static IEnumerable<BaseDataType> GetAll()
        {
            foreach (var b in Enum.GetValues(typeof(BaseTypeEnum)))
            {
                yield return new BaseDataType((BaseTypeEnum)b);
            }
        }

        /// <summary>
        /// Works on a type name rather than an instance and lower-cases it first. CALL_STACK counts
        /// as a structure here, although IsStruc on a Call_Stack instance returns false.
        /// </summary>
        public static bool IsBaseStruc(string name)
        {
            switch (name.ToLower())
            {
                case "axis":
                case "e3axis":
                case "e6axis":
                case "e3pos":
                case "e6pos":
                case "frame":
                case "pos":
                case "call_stack":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Routes to the static object.Equals(left, right). That call handles null on either side
        /// before it reaches the override below, so two nulls compare equal and null never equals
        /// an instance.
        /// </summary>
        public static bool operator ==([CanBeNull] BaseDataType left, [CanBeNull] BaseDataType right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Orders by the numeric value of the enum members. The null checks go through the
        /// overloaded ==, which compares with Equals.
        /// </summary>
        public static bool operator >([NotNull] BaseDataType left, [NotNull] BaseDataType right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }
            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }
            return left.Type > right.Type;
        }

        /// <summary>
        /// Negates the same static Equals call as ==, so the two operators always give opposite
        /// results.
        /// </summary>
        public static bool operator !=(BaseDataType left, BaseDataType right)
        {
            return !Equals(left, right);
        }

        public static bool operator <([NotNull] BaseDataType left, [NotNull] BaseDataType right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }
            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }
            return left.Type < right.Type;
        }

        /// <summary>
        /// Requires the exact runtime type BaseDataType, so an instance of a derived class never
        /// equals a BaseDataType even with the same Type. Matching objects are then compared by
        /// Type through the private overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != typeof(BaseDataType))
            {
                return false;
            }
            return this.Equals((BaseDataType)obj);
        }

        /// <summary>
        /// Returns a CLR value for the scalar types (bool, char, double, int) and KRL aggregate
        /// literal text for the structured ones. String gives a single space. A member without a
        /// case, such as None or PrimitiveAtom, throws ArgumentOutOfRangeException.
        /// </summary>
        public override object GetDefaultValue()
        {
            switch (this.Type)
            {
                case BaseTypeEnum.Bool:
                    return false;
                case BaseTypeEnum.Char:
                    return '?';
                case BaseTypeEnum.Real:
                    return 0.0;
                case BaseTypeEnum.String:
                    return " ";
                case BaseTypeEnum.Integer:
                    return 0;
                case BaseTypeEnum.Axis:
                    return "{A1 0.0, A2 0.0, A3 0.0, A4 0.0, A5 0.0, A6 0.0}";
                case BaseTypeEnum.E3Axis:
                    return "{A1 0.0, A2 0.0, A3 0.0, A4 0.0, A5 0.0, A6 0.0, E1 0.0, E2 0.0, E3 0.0}";
                case BaseTypeEnum.E6Axis:
                    return "{A1 0.0, A2 0.0, A3 0.0, A4 0.0, A5 0.0, A6 0.0, E1 0.0, E2 0.0, E3 0.0, E4 0.0, E5 0.0, E6 0.0}";
                case BaseTypeEnum.Pos:
                    return "{X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0, S 0, T 0}";
                case BaseTypeEnum.E3Pos:
                    return "{X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0, E1 0.0, E2 0.0, E3 0.0, S 0, T 0}";
                case BaseTypeEnum.E6Pos:
                    return "{X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0, E1 0.0, E2 0.0, E3 0.0, E4 0.0, E5 0.0, E6 0.0, S 0, T 0}";
                case BaseTypeEnum.Frame:
                    return "{X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}";
                case BaseTypeEnum.Call_Stack:
                    return "{NAME[] \" \", SNR 0, INT_FLAG FALSE}";
                case BaseTypeEnum.Unknown:
                    return "Unknown";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Hashes only Type, matching Equals, so equal instances hash alike in dictionaries and
        /// sets.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Type.GetHashCode();
        }

        /// <summary>
        /// Decides by the constant's class. INT and REAL each accept both integer and real
        /// constants, None and Unknown accept any constant, and the structured types accept only an
        /// aggregate that fits the structure declaration for this type. A null constant fails every
        /// case except None and Unknown.
        /// </summary>
        public override bool IsAssignableFrom(IKrlConstant constant)
        {
            switch (this.Type)
            {
                case BaseTypeEnum.Bool:
                    return constant is ConstantBool;

                case BaseTypeEnum.Char:
                    return constant is ConstantChar;

                case BaseTypeEnum.Integer:
                    return constant is ConstantInteger || constant is ConstantReal;

                case BaseTypeEnum.Real:
                    return constant is ConstantReal || constant is ConstantInteger;

                case BaseTypeEnum.String:
                    return constant is ConstantString;

                case BaseTypeEnum.None:
                case BaseTypeEnum.Unknown:
                    return true;

                case BaseTypeEnum.Frame:
                case BaseTypeEnum.Pos:
                case BaseTypeEnum.E3Pos:
                case BaseTypeEnum.E6Pos:
                case BaseTypeEnum.Axis:
                case BaseTypeEnum.E3Axis:
                case BaseTypeEnum.E6Axis:
                case BaseTypeEnum.Call_Stack:
                    var aggregate = constant as ConstantAggregate;
                    if (aggregate == null)
                        return false;

                    // If FromType gives no declaration for this type, the aggregate is rejected.
                    var sd = StrucDeclaration.FromType(this, null);
                    if (sd == null)
                        return false;

                    return sd.IsAssignableFrom(aggregate.Value);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Falls back to family rules when the base check fails: any two numeric types, any two
        /// Cartesian types or any two axis types are mutually assignable. For example, E6POS
        /// accepts FRAME and INT accepts REAL, but POS does not accept AXIS. CALL_STACK belongs to
        /// no family, so it accepts only what the base check allows.
        /// </summary>
        public override bool IsAssignableFrom(IKrlDataType dataType)
        {
            if (base.IsAssignableFrom(dataType))
            {
                return true;
            }

            var baseDataType = dataType as BaseDataType;
            if (baseDataType != null)
            {
                if (IsNumericType(this.Type) && IsNumericType(baseDataType.Type))
                    return true;

                if (IsCartesianType(this.Type) && IsCartesianType(baseDataType.Type))
                    return true;

                if (IsAxisType(this.Type) && IsAxisType(baseDataType.Type))
                    return true;
            }
            return false;
        }

        public override bool IsNumeric()
        {
            return IsNumericType(this.Type);
        }

        /// <summary>
        /// Counts only the axis and Cartesian families, so Call_Stack is not a structure by this
        /// test.
        /// </summary>
        public override bool IsStruc()
        {
            return IsAxisType(this.Type) || IsCartesianType(this.Type);
        }

        public override bool IsUnknown()
        {
            return this.Type == BaseTypeEnum.Unknown;
        }

        /// <summary>
        /// Compares the two enum values through object.Equals, which boxes them; the result matches
        /// comparing Type with ==.
        /// </summary>
        private bool Equals(BaseDataType other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(other.Type, this.Type);
        }

        private bool IsAxisType(BaseTypeEnum type)
        {
            switch (type)
            {
                case BaseTypeEnum.Axis:
                case BaseTypeEnum.E3Axis:
                case BaseTypeEnum.E6Axis:
                    return true;
                default:
                    return false;
            }
        }

        private bool IsCartesianType(BaseTypeEnum type)
        {
            switch (type)
            {
                case BaseTypeEnum.Frame:
                case BaseTypeEnum.Pos:
                case BaseTypeEnum.E3Pos:
                case BaseTypeEnum.E6Pos:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// PrimitiveAtom is treated as numeric along with REAL and INT, so it passes IsNumeric and
        /// the numeric family rule in IsAssignableFrom.
        /// </summary>
        private bool IsNumericType(BaseTypeEnum type)
        {
            switch (type)
            {
                case BaseTypeEnum.Real:
                case BaseTypeEnum.Integer:
                case BaseTypeEnum.PrimitiveAtom:
                    return true;
                default:
                    return false;
            }
        }
    }
}
