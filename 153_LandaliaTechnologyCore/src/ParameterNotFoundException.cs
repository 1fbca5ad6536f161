using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Represents an exception which is thrown if a parameter could not be found.
    /// </summary>
    public class ParameterNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="ParameterNotFoundException"/> class.
        /// </summary>
        /// <param name="parameterName">The name of a parameter which could not be found.</param>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="parameterName"/> is <c>null</c>.</exception>
        [SuppressMessage("ReSharper", "NotResolvedInText")]
        public ParameterNotFoundException([NotNull] string parameterName)
            : base($"The parameter with name { parameterName } could not be found.")
        {
            // The base message has already been formatted by the time this runs, so a null name
            // throws only after that message has been built.
            ParameterName = parameterName ?? throw new ArgumentNullException(nameof(parameterName));
        }

        /// <summary>
        /// Gets the name of the parameter which could not be found.
        /// </summary>
        public string ParameterName { get; }
    }
}
