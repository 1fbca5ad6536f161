using System;
using System.Collections.Concurrent;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// A type that is used to create and cache <see cref="KrlIdentifier"/> from a string
    /// </summary>
    public static class Identifiers
    {
        private static readonly ConcurrentDictionary<string, IKrlIdentifierReference> CachedIdentifiers =
            new ConcurrentDictionary<string, IKrlIdentifierReference>();

        /// <summary>
        /// Gets an <see cref="IKrlIdentifierReference"/> for the given string.
        /// </summary>
        /// <param name="name">The name.</param>
        public static IKrlIdentifierReference GetIdentifier(string name)
        {
            // Parsed results are cached by exact string, so each name is parsed at most once when
            // no race occurs. Under concurrency the parser may run twice for the same name.
            return CachedIdentifiers.GetOrAdd(name, ParseIdentifier);
        }

        private static IKrlIdentifierReference ParseIdentifier(string name)
        {
            try
            {
                var parser = Statements.FromString<IKrlExpression>(name);
                if (parser.TryGetIdentifierReference(out var identifierReference))
                {
                    return identifierReference;
                }
            }
            catch (Exception ex)
            {
                // Parser failures are rethrown as ArgumentException, and the original is kept as
                // the inner exception.
                throw new ArgumentException(ex.Message, nameof(name), ex);
            }

            // Valid expressions that are not identifier references are rejected too.
            throw new ArgumentException($"The expression {name} is not a valid variable identifier.");
        }
    }
}
