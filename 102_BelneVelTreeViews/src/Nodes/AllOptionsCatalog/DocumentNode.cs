/*
 * Represents one file stored inside an option package archive (a zip read with ZipFile) as a tree
 * leaf. At construction, the zip entry's name, size, date and a shell type description are
 * captured in a DocumentNodeWrapper, which is the node's object. Opening, dragging and exporting
 * all read the entry again from the archive on disk. PrepareFile extracts it beside the archive
 * for double-click opening and drag-and-drop. Export copies it under a chosen folder, nested under
 * the names of its parent document-folder nodes, and both refuse names that resolve outside their
 * target folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.TreeViews.Nodes.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage;
using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    [SuppressMessage("ReSharper", "MergeIntoNegatedPattern")]
    internal class DocumentNode : LandaliaTreeBaseNode, ISupportCustomDrag, IFileDropSupport
    {
        /// <summary>
        /// Win32 values for SHGetFileInfo: a plain file attribute, the flag that requests the type
        /// name, and the flag that makes the shell use the given attributes instead of reading an
        /// existing file.
        /// </summary>
        private const uint FileAttributeNormal = 128;
        private const uint ShgfiTypename = 1024;
        private const uint ShgfiUsefileattributes = 16;
        private readonly DocumentNodeWrapper documentNodeWrapper;
        private readonly IExportDocumentationFolderCommand exportDocumentationFolderCommand;
        /// <summary>
        /// The entry's full name inside the archive, with forward slashes. It is used to find the
        /// entry again, ignoring case, and as the relative path for extraction.
        /// </summary>
        private readonly string fileName;
        private readonly string kopFilePath;
        private readonly OnDoubleClickBehavior onDoubleClickBehavior;
        private readonly IProcessStarter processStarter;
        private IImageService imageService;

        public DocumentNode(IStructureProvider provider,
                            NodeObject parent,
                            [NotNull] IProcessStarter processStarter,
                            string kopFilePath,
                            [NotNull] ZipEntry documentZipEntry,
                            [NotNull] IExportDocumentationFolderCommand exportDocumentationFolderCommand,
                            OnDoubleClickBehavior onDoubleClickBehavior)
                                     : base(provider, parent)
        {
            if (processStarter == null)
            {
                throw new ArgumentNullException("processStarter");
            }

            if (exportDocumentationFolderCommand == null)
            {
                throw new ArgumentNullException("exportDocumentationFolderCommand");
            }

            // Resolved from the provider's site; the as-cast leaves it null if the service is
            // missing or has another type.
            imageService = imageService ?? Provider.Site.GetService(typeof (IImageService)) as IImageService;

            this.kopFilePath = kopFilePath;
            this.exportDocumentationFolderCommand = exportDocumentationFolderCommand;
            this.onDoubleClickBehavior = onDoubleClickBehavior;
            fileName = documentZipEntry.FileName;
            this.processStarter = processStarter;

            documentNodeWrapper = CreateDocumentNodeWrapper(documentZipEntry);

            AllowDelete = false;
        }

        /// <summary>
        /// Returns the path of the document extracted beside the archive, or null when the entry
        /// name resolves outside that folder or the entry is not in the archive. For example,
        /// archive C:\Pkg\A.kop and entry "krcsetup/doc/M.pdf" give C:\Pkg\krcsetup\doc\M.pdf. A
        /// file already at that path is reused as is.
        /// </summary>
        public string PrepareFile()
        {
            string targetFolder = Path.GetDirectoryName(kopFilePath);
            string targetFileFullName = Path.Combine(targetFolder, fileName.Replace("/", "\\"));

            if (!IsInsideFolder(targetFileFullName, targetFolder))
            {
                return null;
            }

            if (!TryExtractFile(targetFileFullName, targetFolder))
            {
                return null;
            }

            return targetFileFullName;
        }

        public IDataObject GetDragData()
        {
            string targetFileFullName = PrepareFile();

            var targetFiles = new[] {targetFileFullName};
            // Offers the extracted path as a file-drop list, so a drop target receives it like a
            // file dragged from disk.
            return new DataObject(System.Windows.DataFormats.FileDrop, targetFiles);
        }

        public override string DisplayName
        {
            get
            {
                return Path.GetFileName(fileName);
            }
            set
            {
                // Not supported.
            }
        }

        public override object Image
        {
            get
            {
                return GetIcon();
            }
        }

        public override string ImageName
        {
            get
            {
                return GetImageName();
            }
        }

        public override object Object
        {
            get
            {
                return documentNodeWrapper;
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            return true;
        }

        [SuppressMessage("ReSharper", "StringLiteralTypo"), SuppressMessage("ReSharper", "StringLiteralTypo")]
        public void Export(string targetPath)
        {
            // Builds the path relative to the export folder from the names of the
            // DocumentFolderNode ancestors. For example, "M.pdf" under a folder node named
            // "Manuals" becomes "Manuals\M.pdf". The walk stops at the first ancestor that is not
            // a document folder.
            string targetFileName = DisplayName;
            var parentNode = ParentNode as LandaliaTreeBaseNode;
            for (; parentNode is DocumentFolderNode; parentNode = parentNode.ParentNode as LandaliaTreeBaseNode)
            {
                targetFileName = Path.Combine(parentNode.DisplayName, targetFileName);
            }

            targetFileName = Path.Combine(targetPath, targetFileName);

            if (!IsInsideFolder(targetFileName, targetPath))
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(targetFileName));

            var buffer = new byte[1024*1024];
            using (var file = new ZipFile(kopFilePath))
            {
                // Looks the entry up again by its archive name, ignoring case. If it is not found,
                // the export ends without writing a file, although the folders have already been
                // created.
                ZipEntry entry = file.Entries.FirstOrDefault(zipEntry => string.Equals(zipEntry.FileName, fileName, StringComparison.InvariantCultureIgnoreCase));
                if (entry == null)
                {
                    return;
                }

                // FileMode.Create overwrites any existing file of that name. The entry is copied
                // in 1 MiB chunks until Read returns 0.
                using (var targetStream = new FileStream(targetFileName, FileMode.Create, FileAccess.Write))
                using (var sourceStream = entry.OpenReader())
                {
                    int count;
                    while ((count = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        targetStream.Write(buffer, 0, count);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when OpenFile cannot prepare the file. The export-dialog case, and
        /// the case where the path was handed to the process starter, both return true.
        /// </summary>
        public override bool OnDoubleClicked()
        {
            switch (onDoubleClickBehavior)
            {
                case OnDoubleClickBehavior.OpenFile:
                    string targetFileFullName = PrepareFile();
                    if (string.IsNullOrEmpty(targetFileFullName))
                    {
                        return false;
                    }

                    processStarter.Start(targetFileFullName);
                    break;
                case OnDoubleClickBehavior.OpenExportDialog:
                    exportDocumentationFolderCommand.Execute(new[] {this});
                    break;
                default:
                    throw new InvalidEnumArgumentException("onDoubleClickBehavior", (int) onDoubleClickBehavior, typeof (OnDoubleClickBehavior));
            }

            return true;
        }

        internal override Syritia.Components.Command[] GetContextMenuCommands()
        {
            // The cast yields null when the command is not an Syritia Command, leaving a null element
            // in the menu array.
            return new[] {exportDocumentationFolderCommand as Syritia.Components.Command};
        }
        
        [DllImport("shell32", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr SHGetFileInfo(string pszPath,
                                                   uint dwFileAttributes,
                                                   out SHFILEINFO psfi,
                                                   uint cbFileInfo,
                                                   uint flags);

        /// <summary>
        /// Asks the shell for the type name registered for the name's extension; because of the
        /// use-file-attributes flag, the file need not exist. Returns null when the call reports
        /// failure with zero.
        /// </summary>
        private static string GetFileTypeDescription(string fileNameOrExtension)
        {
            SHFILEINFO shfi;
            var result = SHGetFileInfo(fileNameOrExtension, FileAttributeNormal, out shfi, (uint) Marshal.SizeOf(typeof (SHFILEINFO)), ShgfiTypename | ShgfiUsefileattributes);
            if (System.IntPtr.Zero == result)
            {
                return null;
            }

            return shfi.szTypeName;
        }
        
        /// <summary>
        /// Each unit applies only when its threshold is strictly exceeded. With en-US digit
        /// grouping, 1536 gives "1.5 KB" and 3145728 gives "3.00 MB". Exactly 1024 stays "1,024
        /// bytes", and exactly 1048576 gives "1,024.0 KB".
        /// </summary>
        private static string GetSize(long size)
        {
            decimal kb = size/1024m;
            decimal mb = kb/1024;
            if (mb > 1m)
            {
                return string.Format(CultureInfo.CurrentUICulture, "{0:N2} MB", mb);
            }

            if (kb > 1m)
            {
                return string.Format(CultureInfo.CurrentUICulture, "{0:N1} KB", kb);
            }

            return string.Format(CultureInfo.CurrentUICulture, "{0:N0} bytes", size);
        }

        private DocumentNodeWrapper CreateDocumentNodeWrapper(ZipEntry zipEntry)
        {
            // Details are taken once, at construction. For example, "krcsetup/doc/notes.txt"
            // yields Name "notes.txt" and Extension "TXT", with the date in the UI culture's short
            // date pattern.
            return new DocumentNodeWrapper
                   {
                       Name = Path.GetFileName(zipEntry.FileName),
                       Extension = Path.GetExtension(zipEntry.FileName).Replace(".", string.Empty).ToUpperInvariant(),
                       Date = zipEntry.ModifiedTime.ToString("d", CultureInfo.CurrentUICulture),
                       Size = GetSize(zipEntry.UncompressedSize),
                       Type = GetFileTypeDescription(zipEntry.FileName)
                   };
        }

        private object GetIcon()
        {
            try
            {
                return imageService.GetIconForFile(DisplayName);
            }
            catch (NullReferenceException)
            {
                // When this happens, no icon will be displayed in the treeview.
                return null;
            }
        }

        /// <summary>
        /// Resolves both paths to full form and requires a case-insensitive prefix match against
        /// the folder plus a trailing separator. With folder C:\Pkg, the path C:\Pkg\doc\M.pdf
        /// passes, while C:\Pkg2\M.pdf and C:\Pkg\..\x.pdf do not. An empty folder stands for the
        /// current directory.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }

            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private string GetImageName()
        {
            // Uses the lower-cased extension as the image key, so "Manual.PDF" gives ".pdf". The
            // fallback applies only when the extension lookup yields null.
            return Path.GetExtension(DisplayName)?.ToLowerInvariant() ?? ".unknownfile";
        }

        /// <summary>
        /// Returns true without opening the archive when the target path already exists. Otherwise
        /// it returns false only when no entry with that name is found.
        /// </summary>
        private bool TryExtractFile(string targetFileName, string targetFolder)
        {
            // Check if the file is already extracted.
            if (File.Exists(targetFileName))
            {
                return true;
            }

            // Extract the file.
            using (var file = new ZipFile(kopFilePath))
            {
                ZipEntry entry = file.Entries.FirstOrDefault(zipEntry => string.Equals(zipEntry.FileName, fileName, StringComparison.InvariantCultureIgnoreCase));
                if (entry == null)
                {
                    return false;
                }

                entry.Extract(targetFolder);
            }

            return true;
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "Required due to the marshaling with GetFileTypeDescription")]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }
    }
}
