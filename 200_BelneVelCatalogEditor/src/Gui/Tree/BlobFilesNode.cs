/*
 * Shows a catalog's list of blob files as a tree folder that cannot be renamed. Dropping or adding
 * onto the folder always opens a file dialog. The chosen file is read whole, Base64-encoded and
 * stored on a blob file whose name matches the file name, either an existing one or a new one. All
 * of this runs inside one object-store transaction.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
    using Syritia.ObjectStoreUI.StructureProvider;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using BelneVel.Atoms.Device;
    using BelneVel.CatalogEditor.ViewModel;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CatalogEditor.Properties;

    internal class BlobFilesNode : TreeListNodeGeneric<IBlobFile>
    {
        public BlobFilesNode(IStructureProvider provider, ISite site,
                             IDomainObjectList<IBlobFile> files)
            : base(provider, site, files)
        {
        }

        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Resources.TxtFiles;
            }
        }

        public override object Image
        {
            get
            {
                return BelneVel.CatalogEditor.Properties.Resources.TreeFolderExternalFiles;
            }
        }

        public override string ImageName
        {
            get
            {
                return "Files";
            }
        }

         /// <summary>
         /// The data object and index are ignored; any add on this node opens the file picker
         /// instead.
         /// </summary>
         public override void Add(IDataObject dataObject, int index)
        {
            CreateBlobFile();
        }

        public void CreateBlobFile()
        {
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Title = Resources.TxtExternalFile;
            fileDialog.Filter = Resources.TxtAllFilesFilter + "|*.*";

            // This is the WPF-style dialog, which returns a nullable bool. Cancelling returns
            // false and nothing is created.
            if (!fileDialog.ShowDialog().Value)
            {
                return;
            }

            // The flag says whether this call opened the transaction, and it is passed to both
            // commit and rollback.
            bool transactionStarted = ObjectStore.CurrentTransactionDomain.
                                                  StartTransactionIf("Create blob file");
            try
            {
                // Only the file name is used as the key, without its directory, so files with the
                // same name from different folders map to the same blob.
                var blobFile = GetOrCreateBlobFile(Path.GetFileName(fileDialog.FileName), List);
                
                using (FileStream fileStream = new FileStream(
                              fileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] strm = new byte[fileStream.Length];
                    fileStream.Read(strm, 0, strm.Length);

                    // Bytes are stored as Base64 text, which is 4 characters per 3 bytes, rounded
                    // up. A 10-byte file becomes 16 characters.
                    blobFile.Data = Convert.ToBase64String(strm);
                }

                ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
            }
            catch (Exception ex)
            {
                // Errors are logged and the transaction rolled back, but nothing is reported to
                // the user and the exception does not propagate.
                DebugLogger.WriteError(ex);
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
            }
        }

        protected override bool CanAddTemplate(VMTemplate template)
        {
            // Only blob-file templates can be dropped onto this folder.
            return template.Type == VMTemplateTypes.BlobFile;
        }
        
        
        private static IBlobFile GetOrCreateBlobFile(string displayName, IDomainObjectList<IBlobFile> files)
        {
            // The match ignores case under the current culture, and the first match wins. Picking
            // "Readme.TXT" when "readme.txt" exists overwrites that entry's data instead of adding
            // a duplicate.
            foreach (IBlobFile blobFile in files)
            {
                if (blobFile.DisplayName.Equals(displayName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return blobFile;
                }
            }

            var result = files.AddNew();
            result.SetDefaultName(displayName);

            return result;
        }
    }
}
