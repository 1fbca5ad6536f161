/*
 * Copies a flags value of ExternalFileProperty onto one external file as four separate boolean
 * settings: ignore file history on update, ignore file history on reinstall, hidden and read-only.
 * The two-argument Execute stores the file and the flags in the public properties, then calls the
 * parameterless Execute inherited from CommandBase. DoExecute, the override of the base hook,
 * first checks the file and then tests each flag with a bitwise mask, passing the result to the
 * matching ExternalFileAccessor setter.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.ExternalFile;
using BelneVel.AtomsServices.OptionHandling.ExternalFiles;
using System;

namespace BelneVel.AtomsServices.Commands
{
    /// <inheritdoc cref="ISetFilePropertyToExternalFileCommand" />
    public class SetFilePropertyToExternalFileCommand : CommandBase, ISetFilePropertyToExternalFileCommand
    {
        /// <inheritdoc />
        public SetFilePropertyToExternalFileCommand(IObjectStore objectStore) : base(objectStore) {}

        /// <inheritdoc />
        public IExternalFile ExternalFile { get; set; }

        /// <inheritdoc />
        public ExternalFileProperty ExternalFileProperty { get; set; }

        /// <inheritdoc />
        public void Execute(IExternalFile externalFile, ExternalFileProperty externalFileProperty)
        {
            // The stored values are what DoExecute reads, so they must be assigned before the
            // inherited Execute is called.
            ExternalFile = externalFile;
            ExternalFileProperty = externalFileProperty;
            Execute();
        }

        /// <inheritdoc />
        public override string CommandName => "BelneVel.SetFilePropertyToExternalFileCommand";

        /// <inheritdoc cref="CommandBase.DoExecute" />
        protected override void DoExecute()
        {
            // A null file throws InvalidOperationException before any setter runs, so none of the
            // four settings is changed.
            if (ExternalFile == null)
                throw new InvalidOperationException("ExternalFile should not be null.");

            // Each flag is tested as (value & flag) == flag, and all four setters are always
            // called. A flag missing from the value gives false, which clears that setting instead
            // of leaving it as it was. For a value that combines only Hidden and ReadOnly, the
            // last two calls below receive true.
            ExternalFileAccessor.SetIgnoreFileHistoryOnUpdate(ExternalFile,
                                                              (ExternalFileProperty & ExternalFileProperty.IgnoreFileHistoryOnUpdate) ==
                                                              ExternalFileProperty.IgnoreFileHistoryOnUpdate);
            ExternalFileAccessor.SetIgnoreFileHistoryOnReinstall(ExternalFile,
                                                                 (ExternalFileProperty & ExternalFileProperty.IgnoreFileHistoryOnReinstall) ==
                                                                 ExternalFileProperty.IgnoreFileHistoryOnReinstall);
            ExternalFileAccessor.SetHiddenFlag(ExternalFile, (ExternalFileProperty & ExternalFileProperty.Hidden) == ExternalFileProperty.Hidden);
            ExternalFileAccessor.SetReadOnlyFlag(ExternalFile, (ExternalFileProperty & ExternalFileProperty.ReadOnly) == ExternalFileProperty.ReadOnly);
        }
    }
}
