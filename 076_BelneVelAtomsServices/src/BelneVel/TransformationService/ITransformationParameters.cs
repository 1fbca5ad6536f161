/*
 * Named parameter bag with typed generic access. Get has overloads that take a default either
 * directly or through a Func<T>. TryGet reports through its bool whether the name was found,
 * Contains checks a name, and Set stores a value.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.TransformationService
{
    public interface ITransformationParameters
    {
        int Count { get; }

        bool Contains([NotNull] string parameterName);

        T Get<T>([NotNull] string parameterName);
        T Get<T>([NotNull] string parameterName, [NotNull] Func<T> defaultValue);
        T Get<T>([NotNull] string parameterName, T defaultValue);

        void Set<T>([NotNull] string parameterName, T value);

        bool TryGet<T>([NotNull] string parameterName, out T value);
    }
}
