/*
 * KRL structure with seven components, ORI and E1 to E6, each holding either null or an EnumValue
 * that the typed properties map to CircAuxiliaryPointOrientation. The parameterless constructor
 * adds every component as null and then freezes the structure. The copying constructor builds on
 * that and takes over whichever of the seven names the source contains. Each property converts on
 * every access: a set writes an upper-case EnumValue, and a get parses it back ignoring case.
 */
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    public class CircAuxiliaryPointMode : Structure, ICircAuxiliaryPointMode
    {
        /// <summary>
        /// Case-insensitive, so a source component named "ori" or "e1" is matched in the copying
        /// constructor.
        /// </summary>
        private static readonly HashSet<string> ComponentNames = 
            new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "ORI", "E1", "E2", "E3", "E4", "E5", "E6" };

        public CircAuxiliaryPointMode()
        {
            // Every component starts as null, which each property reports as no value until one is
            // set.
            foreach (var componentName in ComponentNames)
                Add(componentName, null);

            Freeze();
        }

        /// <summary>
        /// This constructor chains to the default one, so all seven components exist and the set
        /// is frozen. Only the components present in the source are copied.
        /// </summary>
        public CircAuxiliaryPointMode(IStructure source) : this()
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Values are copied from the source exactly as stored, with no conversion through the
            // enum.
            foreach (var prop in ComponentNames.Where(source.ContainsComponent))
                SetComponentValue(prop, source[prop]);
        }

        public CircAuxiliaryPointOrientation? Ori
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("ORI", () => null));
            set => SetComponentValue("ORI", ConvertToComponentValue(value));
        }

        public CircAuxiliaryPointOrientation? E1
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("E1", () => null));
            set => SetComponentValue("E1", ConvertToComponentValue(value));
        }

        public CircAuxiliaryPointOrientation? E2
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("E2", () => null));
            set => SetComponentValue("E2", ConvertToComponentValue(value));
        }

        public CircAuxiliaryPointOrientation? E3
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("E3", () => null));
            set => SetComponentValue("E3", ConvertToComponentValue(value));
        }

        public CircAuxiliaryPointOrientation? E4
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("E4", () => null));
            set => SetComponentValue("E4", ConvertToComponentValue(value));
        }

        public CircAuxiliaryPointOrientation? E5
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("E5", () => null));
            set => SetComponentValue("E5", ConvertToComponentValue(value));
        }

        public CircAuxiliaryPointOrientation? E6
        {
            get => ConvertFromComponentValue(GetComponentValue<object>("E6", () => null));
            set => SetComponentValue("E6", ConvertToComponentValue(value));
        }

        /// <summary>
        /// Null clears the component. Otherwise the enum member name is upper-cased, so a member
        /// named Foo is stored as EnumValue "FOO".
        /// </summary>
        private static object ConvertToComponentValue(CircAuxiliaryPointOrientation? value)
        {
            if (value == null)
                return null;

            return new EnumValue(value.Value.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Parsing ignores case, so "FOO" maps back to Foo. Any component value that is not an
        /// EnumValue, including null, reads as null. Text naming no member makes Enum.Parse throw
        /// ArgumentException.
        /// </summary>
        private static CircAuxiliaryPointOrientation? ConvertFromComponentValue(object componentValue)
        {
            if (componentValue is EnumValue en)
            {
                return (CircAuxiliaryPointOrientation)
                    Enum.Parse(typeof(CircAuxiliaryPointOrientation), en.StringValue, true);
            }

            return null;
        }
    }
}
