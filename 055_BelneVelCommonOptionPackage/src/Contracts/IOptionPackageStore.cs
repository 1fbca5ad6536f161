/*
 * Declares the store that exposes the open option package as Current, backed by an object store,
 * and extends ISolutionStoreAsync with async open and create. It also exposes temp and package
 * paths, open and save behaviours and a command provider. Further members cover validation, saving
 * single files, schema updates and two change events.
 */
using System;
using System.Threading.Tasks;
using Syritia.ObjectStore;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.OptionPackageBehavior;
using BelneVel.Common.OptionPackage.Validation;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IOptionPackageStore : ISolutionStoreAsync
    {
        event EventHandler<EventArgs> Changed;

        event EventHandler<FileChangedEventArgs> FileChanged;

        IObjectStore ObjectStore { get; }

        IOptionPackage Current { get; }

        IOpenOptionPackageBehavior OpenOptionPackageBehavior { get; set; }

        ISaveOptionPackageBehavior SaveOptionPackageBehavior { get; set; }

        IOptionPackageCommandProvider OptionPackageCommandProvider { get; }

        string KopTempDirPath { get; }

        string CatalogTempDirPath { get; set; }

        string KopPath { get; }

        Task OpenNewOptionPackageAsync(string path);

        /// <summary>
        /// Takes the same argument type that FileChanged delivers to its handlers.
        /// </summary>
        void OnFileChanged(FileChangedEventArgs fileChangedEventArgs);

        /// <summary>
        /// Returns an OptionPackageCreation, where Successful is one value alongside several abort
        /// reasons; catalogName defaults to null.
        /// </summary>
        Task<OptionPackageCreation> CreateOptionPackageAsync(string path, string catalogName = null);

        void SaveFile(IOptionPackageFile file);

        OptionPackageValidationResult Validate(IOptionPackageValidation optionPackageValidation);

        void StoreChanged();

        void UpdateOptionPackage(bool ignoreSchemaVersion);
    }
}
