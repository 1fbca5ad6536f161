/*
 * Removes one external file from an option description's catalog, deleting both the archive file
 * in the object store and the external file entry. DoExecute checks that OptionDescription and
 * FileToRemove are set and normalizes the path under the external files folder. It then finds the
 * matching entry and deletes both parts inside one object store transaction.
 */
#region

using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using System;
using System.Linq;

#endregion

namespace BelneVel.Common.OptionPackage.Commands
{
    public class RemoveFileFromCatalogCommand : CommandBase, IRemoveFileFromCatalogCommand
    {
        /// <summary>
        /// With this constructor, FileToRemove must be set through the property before execution.
        /// </summary>
        public RemoveFileFromCatalogCommand(IObjectStore objectStore)
            : base( objectStore )
        {
        }

        public RemoveFileFromCatalogCommand(IObjectStore objectStore, string fileToRemove)
            : base(objectStore)
        {
            this.FileToRemove = fileToRemove;
        }

        public IOptionDescription OptionDescription { get; set; }

        public override string CommandName
        {
            get
            {
                return "RemoveFileFromCatalogCommand";
            }
        }

        public string FileToRemove { get; set; }

        protected override void DoExecute()
        {
            if (this.OptionDescription == null)
            {
                throw new InvalidOperationException("Property 'OptionDescription' is not set.");
            }

            if (string.IsNullOrEmpty(this.FileToRemove))
            {
                throw new InvalidOperationException("Property 'FileToRemove' is not set.");
            }

            // If FileToRemove does not contain full ArchiveFolderPath, add Option\ExternalFiles
            string fileToRemove = this.FileToRemove;
            // StartsWith here is case-sensitive. Example: a.txt becomes
            // Option\ExternalFiles\a.txt, while a path that already starts with the prefix is used
            // as is.
            if (!FileToRemove.StartsWith(@"Option\ExternalFiles"))
            {
                fileToRemove = @"Option\ExternalFiles\{0}".FormatInvariant(this.FileToRemove);
            }

            // Check if the file exists
            IExternalFile fileEx = this.OptionDescription.ExternalFiles.FirstOrDefault(file => file.ArchiveFolderPath.Equals(fileToRemove));
            // Matching uses exact string equality with ArchiveFolderPath; no match throws before
            // the transaction opens.
            if (fileEx == null)
            {
                throw new InvalidOperationException("File {0} does not exists in catalog".FormatInvariant(fileToRemove));
            }

            using (OsTrans trans = new OsTrans(ObjectStore, "RemoveExternalFile"))
            {
                // The archive file is looked up from the entry and removed first, then the entry
                // itself; EndUpdate then closes the transaction.
                ExternalFilesUtilities.GetArchiveFile(fileEx, ObjectStore).Remove();
                fileEx.Remove();

                // message finishing transaction
                trans.EndUpdate();
            }
        }
    }
}
