/*
 * Builds Error records from exceptions for error reporting. Each builder sets the matching
 * ProjectorReturnCodes value and a fixed Type name, takes the message from the exception and
 * stores fields specific to that exception in Details. The builders are private and static, and
 * the class shares one logger named ErrorLogger.
 */
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.Model;

namespace Landalia.Projector
{
    internal static partial class ProjectorExceptionHandler
    {
        private static readonly ILogger ErrorLogger = LoggerFactory.GetLogger("ErrorLogger");

        private static Error GetControllerComponentNotFoundError(ControllerComponentNotFoundException ex)
        {
            var error = new Error
                {
                    Code = ProjectorReturnCodes.ControllerComponentNotFound,
                    Message = ex.Message,
                    Type = "ControllerComponentNotFoundException"
                };
            error.Details.Add("ComponentType", ex.ComponentType);
            error.Details.Add("CatalogName", ex.CatalogName);
            return error;
        }

        private static Error GetControllerNotFoundError(ControllerNotFoundException ex)
        {
            var error = new Error
                {
                    Code = ProjectorReturnCodes.ControllerNotFound,
                    Message = ex.Message,
                    Type = "ControllerNotFoundException"
                };
            error.Details.Add("ControllerType", ex.ControllerType);
            return error;
        }

        private static Error GetFirmwareVersionNotSupportedError(FirmwareVersionNotSupportedException ex)
        {
            var error = new Error
                {
                    Code = ProjectorReturnCodes.FirmwareVersionNotSupported,
                    Message = ex.Message,
                    Type = "FirmwareVersionNotSupportedException"
                };
            error.Details.Add("FirmwareVersion", ex.FirmwareVersion);
            error.Details.Add("SupportedFirmwareVersion", ex.SupportedFirmwareVersion);
            return error;
        }

        /// <summary>
        /// Unlike the other builders, the message is built from MachineName instead of taken from
        /// ex.Message. CatalogName is added only when it contains non-whitespace text.
        /// </summary>
        private static Error GetMachineNotFoundError(MachineNotFoundException ex)
        {
            var error = new Error
                {
                    Code = ProjectorReturnCodes.MachineNotFound,
                    Message = "The machine with the name " + ex.MachineName + " was not found.",
                    Type = "MachineNotFoundException"
                };
            error.Details.Add("MachineName", ex.MachineName);
            if (!string.IsNullOrWhiteSpace(ex.CatalogName))
            {
                error.Details.Add("CatalogName", ex.CatalogName);
            }
            return error;
        }

        /// <summary>
        /// A parameter validation failure maps to InvalidCommandLineParameters, the same code used
        /// for bad command-line input.
        /// </summary>
        private static Error GetParameterValidationException(ParameterValidationException ex)
        {
            var error = new Error
                {
                    Code = ProjectorReturnCodes.InvalidCommandLineParameters,
                    Message = ex.Message,
                    Type = "ParameterValidationException"
                };
            error.Details.Add("ParameterName", ex.ParameterName);
            return error;
        }

        /// <summary>
        /// Handles any exception type, and Type is set to the runtime class name. It recurses
        /// through InnerException: an exception that wraps one inner exception yields an Error
        /// whose InnerError is a second Error with its own StackTrace and no further InnerError.
        /// </summary>
        private static Error GetUnknownError(System.Exception ex)
        {
            var error = new Error
                {
                    Code = ProjectorReturnCodes.UnknownExecutionError,
                    Message = ex.Message,
                    Type = ex.GetType().Name
                };
            error.Details.Add("StackTrace", ex.StackTrace);
            if (ex.InnerException != null)
            {
                error.InnerError = GetUnknownError(ex.InnerException);
            }
            return error;
        }
    }
}
