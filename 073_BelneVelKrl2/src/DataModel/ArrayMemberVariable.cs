/*
 * Models one element of a KRL array, identified by its list of indices. It converts its value to a
 * requested type, formats itself as an assignment or as an entry for an array string, and accepts
 * only the None modifier. The constructor sets the modifiers to None, which is the single value
 * ChangeModifiers lets through.
 */
using System;
using System.Linq;

namespace BelneVel.Krl2.DataModel
{
    internal class ArrayMemberVariable : Variable, IVariableValueConverter
    {
        /// <summary>
        /// The indices are stored as given and may hold null entries; ArrayVariable builds its
        /// string member with a single null index.
        /// </summary>
        public ArrayMemberVariable(string name, int?[] indices) : base(name)
        {
            ArrayIndices = indices;
            currentModifiers = VariableModifiers.None;
        }

        /// <summary>
        /// Tries three routes in order: a direct cast when the value already is T, formatted text
        /// when T is string, then a char or char? array when the raw held value is a string.
        /// Example: a held "ab" requested as char?[] gives { 'a', 'b' }.
        /// </summary>
        public bool TryConvertValue<T>(out T value)
        {
            value = default(T);

            if (Value is T)
            {
                value = (T)Value;
                return true;
            }

            if (typeof(T) == typeof(string))
            {
                string stringValue = KrlTypeFormatter.ToFormattedString(Value, true);
                // For char? array types the formatted text gets one more pair of double quotes
                // around it.
                if (Type.ManagedType == typeof(char?[]))
                {
                    // special case for char? arrays
                    value = (T)(object)("\"" + stringValue + "\"");
                }
                else
                {
                    value = (T)(object)stringValue;
                }

                return true;
            }

            // Checks currentValue directly rather than Value, so only a stored string can be split
            // into characters here.
            if (currentValue is string stringCurrentValue)
            {
                if (typeof(T) == typeof(char[]))
                {
                    value = (T)(object)stringCurrentValue.ToCharArray();
                    return true;
                }

                if (typeof(T) == typeof(char?[]))
                {
                    value = (T)(object)stringCurrentValue.Select(x => new char?(x)).ToArray();
                    return true;
                }
            }

            return false;
        }

        /// <summary>Gets the array indices that make up this members array index.</summary>
        /// <value>The array indices.</value>
        public int?[] ArrayIndices { get; }

        /// <summary>Gets the variable kind.</summary>
        /// <value>The kind.</value>
        public override VariableKind VariableKind => VariableKind.ArrayMember;

        public override string ToCode()
        {
            // Formats the value without the type name; a member named ARR[2] holding 5 gives
            // "ARR[2] = 5".
            return Name + " = " + KrlTypeFormatter.ToFormattedString(Value);
        }

        /// <summary>
        /// Strings are quoted directly instead of through KrlTypeFormatter, so an empty string
        /// becomes a pair of quotes rather than the formatter's quoted single space.
        /// </summary>
        public string ForArrayString()
        {
            object value = Value;
            if (value == null)
                return null;

            if (value is string stringValue)
                return "\"" + stringValue + "\"";

            return KrlTypeFormatter.ToFormattedString(value, true);
        }

        /// <summary>
        /// Returns false because the modifiers stay None; any other value throws.
        /// </summary>
        internal override bool ChangeModifiers(VariableModifiers modifiers)
        {
            if (modifiers != VariableModifiers.None)
                throw new InvalidOperationException("The modifiers of an array member can not be modified");

            return false;
        }
    }
}
