/*
 * Declares the file manipulation error callback shared by the add and delete option behaviors,
 * with the log path and action type.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
    public interface IOptionCommandBehavior
    {
        void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<Interfaces.FileManipulation.FileManipulationError> errors, string manipulationLogFilePath, Interfaces.FileManipulation.FileManipulationActionType actionType);
    }
}
