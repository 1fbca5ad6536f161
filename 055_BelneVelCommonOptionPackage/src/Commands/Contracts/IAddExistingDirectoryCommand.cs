/*
 * Declares a command that adds a directory, given by path, below a parent. The parent can be an
 * option package directory, an archive folder or an option description, and each has its own
 * Execute overload. Every overload reports through IProgress, and only the first also takes a
 * message logger.
 */
using System;
using Syritia.Archive;
using Syritia.Components;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddExistingDirectoryCommand
    {
        event EventHandler<AddExistingDirectoryEventArgs> ShouldFolderBeOverwritten;

        bool OverrideExistingDirectoryAborted { get; }

        string AddedDirectoryPath { get; set; }

        IAccessRightsManager AccessRightsManager { get; set; }

        /// <summary>
        /// Access rights come in here as an argument, and separately through the settable
        /// AccessRightsManager property.
        /// </summary>
        void Execute(IOptionPackageDirectory parentOptionPackageDirectory, IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager, IProgress progress, string addedDirectoryPath, IMessageLogger messageLogger);

        void Execute(IArchiveFolder parentArchiveFolder, IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager, IProgress progress, string addedDirectoryPath);

        void Execute(IOptionDescription parentOptionDescription, IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager, IProgress progress, string addedDirectoryPath);

        bool CanExecute();
    }
}
