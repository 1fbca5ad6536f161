using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The exception that is thrown if a required parameter does not have a value for a specific operation like KRL code generation, etc.
    /// </summary>
    /// <remarks>
    /// Optional parameters are not supposed to have a value, otherwise it would not be optional.
    /// </remarks>
     
    public class MissingParameterValueException:Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingParameterValueException"/> class.
        /// </summary>
        /// <param name="parameterNames">Names of the parameters.</param>
        public MissingParameterValueException([NotNull] params string[] parameterNames) : base(CreateMessage(parameterNames))
        {
            ParameterNames = parameterNames ?? throw new ArgumentNullException(nameof(parameterNames));
        }

        /// <summary>
        /// Gets the name of the parameter that has no value.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string[] ParameterNames { get; }

        /// <summary>
        /// Gets the message that describes the current exception.
        /// </summary>
        /// <value>The message.</value>
        /// <returns>The error message that explains the reason for the exception, or an empty string("").</returns>
        private static string CreateMessage(string[] parameterNames)
        {
            // One name gives the singular message; an empty array gives the plural message with an
            // empty name list.
            if (parameterNames.Length == 1)
            {
                return $"The value of the parameter '{parameterNames[0]}' was not specified but is required.";
            }
            return $"The values of the parameters '{string.Join(", ", parameterNames)}' were not specified but are required.";
        } 
    }
}
