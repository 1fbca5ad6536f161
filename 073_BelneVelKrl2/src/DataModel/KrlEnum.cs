namespace BelneVel.Krl2.DataModel
{
    using BelneVel.Krl2.Annotations;

    using System;
    using System.Reflection;

    /// <summary>
    /// A KRL enum.
    /// </summary>
    public class KrlEnum : IKrlEnum
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KrlEnum"/> class.
        /// </summary>
        /// <param name="value"> The textual representation of the value. </param>
        public KrlEnum([NotNull] string value)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// The textual representation of the value.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Returns the type-sage representation of the object.
        /// </summary>
        /// <typeparam name="T"> The return type. </typeparam>
        /// <exception cref="ArgumentException"> The specified type is not an enum. </exception>
        /// <returns> An instance of the specified type. </returns>
        public T GetValue<T>()
            where T : struct, IConvertible
        {
            // The generic constraint cannot require an enum, so the check is made at run time.
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException("The specified type " + type.Name + " must be an enum.", nameof(T));
            }

            return (T)KrlEnum.Parse(this.Value, type);
        }

        /// <summary>
        /// Converts the specified enum value into its KRL representation.
        /// </summary>
        /// <param name="enumValue"> An enum value. </param>
        /// <returns> The KRL representation of the value. </returns>
        [NotNull]
        public static KrlEnum FromEnum([NotNull] Enum enumValue)
        {
            if (enumValue == null)
            {
                throw new ArgumentNullException(nameof(enumValue));
            }

            var type = enumValue.GetType();

            // Only enums carrying KrlTypeNameAttribute, searched with inheritance, are accepted as
            // KRL enums.
            if (!(type.GetCustomAttribute(typeof(KrlTypeNameAttribute), true) is KrlTypeNameAttribute))
            {
                throw new ArgumentException(
                    "The enum value of type " + type.Name + " is not annotated with the KrlTypeNameAttribute.",
                    nameof(enumValue));
            }

            // A KrlComponent name on the member takes priority; otherwise the member name is
            // upper-cased, so Lin becomes "LIN".
            var component = GetAttribute<KrlComponentAttribute>(enumValue, type);
            return component != null
                       ? new KrlEnum(component.Name)
                       : new KrlEnum(enumValue.ToString().ToUpperInvariant());
         }

        /// <summary>
        /// Parses the KRL representation of a value and converts it into the value of the corresponding type.
        /// </summary>
        /// <typeparam name="T"> The type parameter. </typeparam>
        /// <param name="stringValue"> A KRL value in textual representation. </param>
        /// <returns> The value in the corresponding type. </returns>
        public static T Parse<T>(string stringValue)
        {
            return (T)KrlEnum.Parse(stringValue, typeof(T));
        }

        /// <summary>
        /// Parses the KRL representation of a value and converts it into the value of the corresponding type.
        /// </summary>
        /// <param name="stringValue"> A KRL value in textual representation. </param>
        /// <param name="enumType"> A type of the enum. </param>
        /// <returns> The value in the corresponding type. </returns>
        [NotNull]
        public static object Parse([NotNull] string stringValue, [NotNull] Type enumType)
        {
            if (stringValue == null)
            {
                throw new ArgumentNullException(nameof(stringValue));
            }

            if (enumType == null)
            {
                throw new ArgumentNullException(nameof(enumType));
            }

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("The specified type " + enumType.Name + " must be an enum.", nameof(enumType));
            }

            // Component names are compared first, case-insensitively, so a member whose KRL text
            // differs from its C# name is still found.
            foreach (var value in Enum.GetValues(enumType))
            {
                var component = GetAttribute<KrlComponentAttribute>((Enum)value, enumType);

                if (component != null
                    && string.Equals(component.Name, stringValue, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }

            // Falls back to a case-insensitive match on member names, which throws if nothing
            // matches. A numeric string is also accepted here, even one that names no member.
            return Enum.Parse(enumType, stringValue, true);
         }

        private static T GetAttribute<T>([NotNull] Enum enumValue, [NotNull] Type enumType)
            where T : Attribute
        {
            // Looks the member up by ToString, so a value that is no single named member, such as
            // a combined flags value or an undefined number, finds no member and indexing [0]
            // throws. Where several members share a value, the one named by ToString is used.
            var attributes = enumType.GetMember(enumValue.ToString())[0].GetCustomAttributes(typeof(T), false);
            // Only the first matching attribute is used, and null means the member has none.
            return attributes.Length == 0 ? null : (T)attributes[0];
        }
    }
}
