/*
 * Holds the tool name result together with the X, Y and Z results of the tool's TCP.
 */
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class SafetyToolValidationInfo : ISafetyToolValidationInfo
    {
        /// <summary>
        /// errorName goes to ToolNameValidation, and errorX, errorY, errorZ go to TcpXValidation,
        /// TcpYValidation and TcpZValidation. Only the name is a string result without a unit.
        /// </summary>
        public SafetyToolValidationInfo(IValidationResult<string> errorName, IValidationResultWithUnit<double> errorX, IValidationResultWithUnit<double> errorY, IValidationResultWithUnit<double> errorZ)
        {
            ToolNameValidation = errorName;
            TcpXValidation = errorX;
            TcpYValidation = errorY;
            TcpZValidation = errorZ;
        }

        public IValidationResultWithUnit<double> TcpZValidation { get; }

        public IValidationResultWithUnit<double> TcpYValidation { get; }

        public IValidationResultWithUnit<double> TcpXValidation { get; }

        public IValidationResult<string> ToolNameValidation { get; }
    }
}
