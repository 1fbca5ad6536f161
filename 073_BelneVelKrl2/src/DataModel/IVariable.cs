/*
 * A KRL variable with a name, an IKrlType, a value and modifiers; the Change overloads replace
 * value and modifiers, and ToCode writes the variable as KRL text.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// A KRL variable with its modifiers, type and value.
    /// </summary>
    public interface IVariable
    {
        bool IsValid { get; }

        bool HasValue();

        VariableModifiers Modifiers { get; set; }

        string Name { get; }

        IKrlType Type { get; }

        object Value { get; set; }

        void Change<T>(T newValue);

        void Change<T>(T value, VariableModifiers modifiers);

        /// <summary>
        /// Converter overloads take a function from an object to the new value, and optionally one
        /// mapping the old modifiers to new ones.
        /// </summary>
        void Change<T>([NotNull] Func<object, T> valueConverter);

        void Change<T>([NotNull] Func<object, T> valueConverter, [NotNull] Func<VariableModifiers, VariableModifiers> modifiersConverter);

        /// <summary>
        /// Only these two overloads take an IKrlType, so they can change the variable's type.
        /// </summary>
        void Change([NotNull] IKrlType type, [NotNull] Func<object, object> valueConverter, [NotNull] Func<VariableModifiers, VariableModifiers> modifiersConverter);

        void Change([NotNull] IKrlType type, [NotNull] object value, VariableModifiers modifiers);

        string ToCode();
    }
}
