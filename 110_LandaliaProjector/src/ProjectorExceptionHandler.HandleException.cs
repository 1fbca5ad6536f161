using System;
using System.Linq;
using Google.Protobuf;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.Model;

namespace Landalia.Projector
{
    internal static partial class ProjectorExceptionHandler
    {
        /// <summary>
        /// Turns the exception into the projector's error (code, type, message and details), writes the error as JSON
        /// to stderr and into the error log, and returns its code as the program's exit code.
        /// </summary>
        public static int HandleException(Exception exception)
        {
            Error error = GetError(exception);
            Console.Error.WriteLine(JsonFormatter.Default.Format(error));
            for (Error current = error; current != null; current = current.InnerError)
            {
                ErrorLogger.Error($"{current.Type} ({current.Code}): {current.Message}");
                foreach (var detail in current.Details)
                {
                    ErrorLogger.Error($"  {detail.Key}: {detail.Value}");
                }
            }

            return error.Code;
        }

        private static Error GetError(Exception exception)
        {
            switch (exception)
            {
                case ControllerComponentNotFoundException ex:
                    return GetControllerComponentNotFoundError(ex);
                case ControllerNotFoundException ex:
                    return GetControllerNotFoundError(ex);
                case FirmwareVersionNotSupportedException ex:
                    return GetFirmwareVersionNotSupportedError(ex);
                case MachineNotFoundException ex:
                    return GetMachineNotFoundError(ex);
                case ParameterValidationException ex:
                    return GetParameterValidationException(ex);
                default:
                    return GetUnknownError(exception);
            }
        }
    }
}
