/*
 * Wraps a KRL structure holding seven orientation-mode components, ORI and E1 through E6, and
 * exposes each one as a nullable CircTargetPointOrientation. Inside the structure, values are
 * stored as EnumValue objects whose text is the upper-cased enum member name. Each property getter
 * converts back through ConvertFromComponentValue, and each setter converts forward through
 * ConvertToComponentValue. Both constructors start from the default instance, so all seven
 * components exist before any value is copied or set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <inheritdoc />
    /// <summary>
    /// Special value type to setup the interpretation of the CircTargetPointMode component of the motion parameters.
    /// </summary>
    public class CircTargetPointMode : Structure, ICircTargetPointMode
    {
        /// <summary>Holds the names of the permissible structure components.</summary>
        private static readonly HashSet<string> ComponentNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) {"ORI", "E1", "E2", "E3", "E4", "E5", "E6"};

        /// <summary>constructor for default instance</summary>
        public CircTargetPointMode()
        {
            // Each permitted name is added with a null value, so a new instance has all seven
            // components but none of them set. Because of the set's comparer, the names match
            // case-insensitively.
            foreach (var name in ComponentNames)
            {
                Add(name, null);
            }
            // Freeze is called only after the loop, once every component has been added.
            Freeze();
        }

        /// <summary>constructor from any other structure with CircTargetPointMode layout</summary>
        public CircTargetPointMode(IStructure source) : this()
        {
            // This check runs after this() has built the default components, and a null source
            // throws instead of producing a default instance.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Only names the source actually contains are copied. For example, a source with just
            // ORI leaves E1 to E6 null. Source components outside the seven names are ignored.
            foreach (var name in ComponentNames.Where(source.ContainsComponent))
            {
                SetComponentValue(name, source[name]);
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? Ori
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("ORI", () => null));
            }
            set
            {
                // Assigning null stores a null component value, which reads back as null.
                SetComponentValue("ORI", ConvertToComponentValue(value));
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? E1
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("E1", () => null));
            }
            set
            {
                SetComponentValue("E1", ConvertToComponentValue(value));
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? E2
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("E2", () => null));
            }
            set
            {
                SetComponentValue("E2", ConvertToComponentValue(value));
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? E3
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("E3", () => null));
            }
            set
            {
                SetComponentValue("E3", ConvertToComponentValue(value));
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? E4
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("E4", () => null));
            }
            set
            {
                SetComponentValue("E4", ConvertToComponentValue(value));
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? E5
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("E5", () => null));
            }
            set
            {
                SetComponentValue("E5", ConvertToComponentValue(value));
            }
        }

        /// <inheritdoc />
        public CircTargetPointOrientation? E6
        {
            get
            {
                return ConvertFromComponentValue(
                    GetComponentValue<object>("E6", () => null));
            }
            set
            {
                SetComponentValue("E6", ConvertToComponentValue(value));
            }
        }

        private static object ConvertToComponentValue(CircTargetPointOrientation? value)
        {
            // Null maps to null. Otherwise the member name is upper-cased, so a member named Abc
            // is stored as an EnumValue with the text ABC.
            return value == null ? null : new EnumValue(value.Value.ToString().ToUpperInvariant());
        }

        private static CircTargetPointOrientation? ConvertFromComponentValue(object componentValue)
        {
            EnumValue enumValue;
            // Any value that is not an EnumValue, including a null or unset component, yields null
            // rather than an error.
            if (componentValue is EnumValue)
            {
                enumValue = (EnumValue) componentValue;
            }
            else
            {
                return null;
            }

            // Parsing ignores case, which lets the upper-cased text written by
            // ConvertToComponentValue map back to its enum member. Text that matches no member
            // makes Enum.Parse throw an ArgumentException.
            return (CircTargetPointOrientation) Enum.Parse(typeof(CircTargetPointOrientation), enumValue.StringValue, true);
        }
    }
}
