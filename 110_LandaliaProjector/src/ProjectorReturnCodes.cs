/*
 * Defines the projector's exit codes as static properties, and for each instance a table of
 * localized messages from the Resources class for some of those codes. TryGetMessage and GetAll
 * read only that table.
 */
using System.Collections.Generic;
using Landalia.Projector.Properties;

namespace Landalia.Projector
{
    internal class ProjectorReturnCodes : IProjectorReturnCodes
    {
        /// <summary>
        /// Holds only seven of the eleven codes. MachineNotFound, ControllerComponentNotFound,
        /// FirmwareVersionNotSupported and ControllerNotFound have no entry, so TryGetMessage
        /// returns false for them.
        /// </summary>
        private readonly Dictionary<int, string> knownReturnCodes;

        public ProjectorReturnCodes()
        {
            knownReturnCodes = new Dictionary<int, string>
                {
                    {ErrorCreatingProject, Resources.ErrorCreatingProject},
                    {ExecutionSuccessful, Resources.ExecutionSuccessful},
                    {InvalidCommandLineParameters, Resources.InvalidCommandLineParameters},
                    {ErrorWhileReadingInput, Resources.ErrorWhileReadingInput},
                    {UnknownExecutionError, Resources.UnknownExecutionError},
                    {CatalogsToExportCannotBeOpened, Resources.CatalogsToExportCannotBeOpened},
                    {CatalogsToExportFailedWritingExportFile, Resources.CatalogsToExportCouldNotBeWrittenToExportFile}
                };
        }

        /// <summary>
        /// Zero means success and ErrorCreatingProject is the only positive code; every other
        /// failure code is negative.
        /// </summary>
        public static int UnknownExecutionError => -666;
        public static int ControllerNotFound => -8;
        public static int FirmwareVersionNotSupported => -7;
        public static int ControllerComponentNotFound => -6;
        public static int MachineNotFound => -5;
        public static int CatalogsToExportFailedWritingExportFile => -4;
        public static int CatalogsToExportCannotBeOpened => -3;
        public static int ErrorWhileReadingInput => -2;
        public static int InvalidCommandLineParameters => -1;
        public static int ExecutionSuccessful => 0;
        public static int ErrorCreatingProject => 1;

        public bool TryGetMessage(int code, out string message)
        {
            return knownReturnCodes.TryGetValue(code, out message);
        }

        /// <summary>
        /// Returns the dictionary instance itself, not a copy.
        /// </summary>
        public IEnumerable<KeyValuePair<int, string>> GetAll()
        {
            return knownReturnCodes;
        }
    }
}
