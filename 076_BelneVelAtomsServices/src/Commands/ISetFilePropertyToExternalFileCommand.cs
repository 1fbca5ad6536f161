using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.ExternalFile;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command of External File Set File Property
    /// </summary>
    public interface ISetFilePropertyToExternalFileCommand
    {
        /// <summary>
        /// The external file to set the value of external file property
        /// </summary>
        IExternalFile ExternalFile { get; set; }

        /// <summary>
        /// External file property to be changed to the external file
        /// </summary>
        ExternalFileProperty ExternalFileProperty { get; set; }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="externalFile">
        /// External file to set the value of external property
        /// </param>
        /// <param name="externalFileProperty">
        /// External file propety to be set into the file
        /// </param>
        void Execute(IExternalFile externalFile, ExternalFileProperty externalFileProperty);
    }
}
