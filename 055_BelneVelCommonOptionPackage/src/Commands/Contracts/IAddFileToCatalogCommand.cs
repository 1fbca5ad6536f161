/*
 * Declares a command that takes a file from disk and a destination folder and returns an archive
 * file, with an overload that also takes access rights. FileToAdd and DestinationFolder are
 * settable properties of the same types as those arguments, and CreatedExternalFile is read-only.
 */
using System.IO;
using Syritia.Archive;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddFileToCatalogCommand
    {
        FileInfo FileToAdd { get; set; }

        string DestinationFolder { get; set; }

        IExternalFile CreatedExternalFile { get; }

        IArchiveFile Execute(FileInfo fileToAdd, string destinationFolder);

        IArchiveFile Execute(FileInfo fileToAdd, string destinationFolder, AccessRights accessRights);
    }
}
