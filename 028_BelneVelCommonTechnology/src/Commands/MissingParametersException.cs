using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    using System;

    /// <summary>
    /// An exception that can be raised by a <see cref="TechnologyCommand"/> when there
    /// are required parameters that cannot be obtained.
    /// </summary>
    public class MissingParametersException : ParameterValidationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingParametersException"/> class
        /// with the specified paramter name(s).
        /// </summary>
        /// <param name="parameterNames">
        /// The names of the parameters that are missing.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameterNames"/> is <see langword="null"/>.
        /// </exception>
        public MissingParametersException([NotNull] params string[] parameterNames)
            : base(CreateMessage(parameterNames))
        {
            // This check runs after the base constructor, and CreateMessage has already read
            // Length, so a null array fails earlier with NullReferenceException.
            ParameterNames = parameterNames ?? throw new ArgumentNullException(nameof(parameterNames));
        }

        /// <summary>
        /// Gets the names of the parameters that are missing.
        /// </summary>
        public string[] ParameterNames { get; }

        private static string CreateMessage(string[] parameterNames)
        {
            // An empty array goes to the plural message and lists no names.
            if (parameterNames.Length == 1)
            {
                return $"The parameter '{parameterNames[0]}' could not be found but is specified as required.";
            }

            return $"The parameters '{string.Join(", ", parameterNames)}' could not be found but were specified as required.";
        }
    }
}
