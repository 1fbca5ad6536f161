using System;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The exception that is thrown if a parameter is registered but cannot be found.
    /// </summary>
    
    public class MissingParametersException : ParameterException
    {
        /// <summary>
        /// A null array throws only in the constructor body, but CreateMessage reads Length before
        /// that and fails there first.
        /// </summary>
        public MissingParametersException([NotNull] params string[] parameterNames) : base(CreateMessage(parameterNames))
        {
            ParameterNames = parameterNames ?? throw new ArgumentNullException(nameof(parameterNames));
        }

        /// <summary>
        /// Gets the name of the missing required parameter.
        /// </summary>
        /// <value>The missing required parameter.</value>
        public string[] ParameterNames { get; }

        /// <summary>
        /// Gets the message that describes the current exception.
        /// </summary>
        /// <value>The message.</value>
        /// <returns>The error message that explains the reason for the exception, or an empty string("").</returns>
        private static string CreateMessage(string[] parameterNames)
        {
            // One name gives the singular wording; any other count, zero included, gives the
            // plural form with the names joined by commas.
            if (parameterNames.Length == 1)
            {
                return $"The parameter '{parameterNames[0]}' could not be found but is specified as required.";
            }
            return $"The parameters '{string.Join(", ", parameterNames)}' could not be found but were specified as required.";
        } 
    }
}
