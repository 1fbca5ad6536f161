using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Implementation;
using BelneVel.DeploymentPackage.Properties;
using ExternalFileManifest = BelneVel.Atoms.Device.ExternalFileManifest;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Defines the compression scheme used when adding files to the package.
    /// </summary>
    public enum PackageCompressionMethod
    {
        /// <summary>Package uses Store method (no compression).</summary>
        Store = 0,

        /// <summary>Package use High Frame compression.</summary>
        Frame = 6
    }

    /// <summary>
    /// Provides a wrapper that encapsulates a package file.
    /// </summary>
    public class PackageFile : IDisposable
    {
        private readonly string fullName;
        /// <summary>
        /// Reader and writer share baseStream; thisWriter stays null when the package is opened
        /// read only.
        /// </summary>
        private Stream baseStream;
        private bool disposed;
        /// <summary>
        /// Entries in file order; an entry's offset is the header size plus the sizes of all
        /// entries before it.
        /// </summary>
        private List<PackageEntry> packageEntries;
        private PackageReader thisReader;
        private PackageWriter thisWriter;

        /// <summary>
        /// Creates a <see cref="PackageFile"/> instance.
        /// </summary>
        /// <param name="path">The full path to the package file.</param>
        /// <param name="method">The compression method.</param>
        /// <param name="mode">The <see cref="FileMode"/> with which to open the package.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     <para>Either file name or path is <see langword="null"/> or an empty string.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        ///    <para>Either file name or path contain one or more of the invalid 
        ///    characters specified in .</para>
        ///    <para>-or-</para>
        ///    <para>File name or path are fully qualified and point to 
        ///    a non-local computer or device.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        ///     <para>Mode contains an invalid value.</para>
        /// </exception>
        /// <exception cref="IOException">
        ///     <para>An I/O error has occured.</para>
        /// </exception>
        /// <exception cref="NotSupportedException">
        ///     <para>Mode is <see cref="FileMode.CreateNew"/>, 
        ///     and the file does already exist.</para>
        /// </exception>
        /// <exception cref="SecurityException">
        ///     <para>The caller does not have the required permission.</para>
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        ///     <para>The specified access is not allowed by the 
        ///     operating system for the specified path.</para>
        /// </exception>
        /// <exception cref="FileNotFoundException">
        ///     <para><see cref="FileMode.Truncate"/> or <see cref="FileMode.Open"/> 
        ///     has been specified and file does not exist.</para>
        /// </exception>
        /// <exception cref="IsolatedStorageException">
        ///     <para>Isolated Storage is either corrupt or not available.</para>
        /// </exception>
        public PackageFile(string path, PackageCompressionMethod method, FileMode mode)
            : this(path, method, mode, string.Empty, Guid.NewGuid())
        {
        }

        /// <summary>
        /// Creates a <see cref="PackageFile"/> instance.
        /// </summary>
        /// <param name="path">The full path to the package file.</param>
        /// <param name="method">The compression method.</param>
        /// <param name="mode">The <see cref="FileMode"/> with which to open the package.</param>
        /// <param name="manifest">Package manifest as string</param>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     <para>Either file name or path is <see langword="null"/> or an empty string.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        ///    <para>Either file name or path contain one or more of the invalid 
        ///    characters specified in .</para>
        ///    <para>-or-</para>
        ///    <para>File name or path are fully qualified and point to 
        ///    a non-local computer or device.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        ///     <para>Mode contains an invalid value.</para>
        /// </exception>
        /// <exception cref="IOException">
        ///     <para>An I/O error has occured.</para>
        /// </exception>
        /// <exception cref="NotSupportedException">
        ///     <para>Mode is <see cref="FileMode.CreateNew"/>, 
        ///     and the file does already exist.</para>
        /// </exception>
        /// <exception cref="SecurityException">
        ///     <para>The caller does not have the required permission.</para>
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        ///     <para>The specified access is not allowed by the 
        ///     operating system for the specified path.</para>
        /// </exception>
        /// <exception cref="FileNotFoundException">
        ///     <para><see cref="FileMode.Truncate"/> or <see cref="FileMode.Open"/> 
        ///     has been specified and file does not exist.</para>
        /// </exception>
        /// <exception cref="IsolatedStorageException">
        ///     <para>Isolated Storage is either corrupt or not available.</para>
        /// </exception>
        public PackageFile(string path, PackageCompressionMethod method, FileMode mode, string manifest, [NotNull]Guid id)
        {
            // Opens or creates the file with read/write access and hands the writer a new header
            // built from method, id and manifest.
            this.fullName = path;

            // The writer comes first: it opens the stream the reader works on, and the reader
            // expects the header to be in place already.
            InitWriter(mode, new PackageHeader(method, id, manifest), FileAccess.ReadWrite);

            // The entry list is loaded from the stream through the reader, so it mirrors what the
            // file holds at this point.
            InitReader();
        }

        /// <summary>
        /// Opens an existing package path with read access.
        /// </summary>
        /// <param name="path">A package file to open.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> 
        /// is <see langword="null"/>.</exception>
        /// <exception cref="FileNotFoundException">
        ///  <para>The file cannot be found.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        ///  <para>Path is empty.</para>
        ///  <para>-or-</para>
        ///  <para>The file name is empty.</para>
        ///  <para>-or-</para>
        ///  <para>The package is malformed or corrupted.</para>
        /// </exception>
        /// <exception cref="SecurityException">
        ///  <para>The caller does not have the required permission.</para>
        ///  <para>-or-</para>
        ///  <para>The security context was not initialized.</para>
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        ///  <para>The file is read-only.</para>
        /// </exception>
        /// <exception cref="IOException">
        ///  <para>An I/O error occurred while opening the file.</para>
        ///  <para><paramref name="path"/> includes an incorrect or 
        /// invalid syntax for file name, directory name, or volume label.</para>
        ///  <para>-or-</para>
        ///  <para>The disk containing the file is full.</para>
        ///  <para>-or-</para>
        ///  <para>The system cannot find the specified file.</para>
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///  <para>Methods were called after the package was closed.</para>
        /// </exception>
        public PackageFile([NotNull]string path)
            : this(path, false)
        {
        }

        /// <summary>
        /// Opens an existing package path with read access.
        /// </summary>
        /// <param name="path">A package file to open.</param>
        /// <param name="readOnly">Prevents write operations (add/remove) on the package file.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> 
        /// is <see langword="null"/>.</exception>
        /// <exception cref="FileNotFoundException">
        ///  <para>The file cannot be found.</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        ///  <para>Path is empty.</para>
        ///  <para>-or-</para>
        ///  <para>The file name is empty.</para>
        ///  <para>-or-</para>
        ///  <para>The package is malformed or corrupted.</para>
        /// </exception>
        /// <exception cref="SecurityException">
        ///  <para>The caller does not have the required permission.</para>
        ///  <para>-or-</para>
        ///  <para>The security context was not initialized.</para>
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        ///  <para>The file is read-only.</para>
        /// </exception>
        /// <exception cref="IOException">
        ///  <para>An I/O error occurred while opening the file.</para>
        ///  <para><paramref name="path"/> includes an incorrect or 
        /// invalid syntax for file name, directory name, or volume label.</para>
        ///  <para>-or-</para>
        ///  <para>The disk containing the file is full.</para>
        ///  <para>-or-</para>
        ///  <para>The system cannot find the specified file.</para>
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///  <para>Methods were called after the package was closed.</para>
        /// </exception>
        public PackageFile([NotNull]string path, bool readOnly)
        {
            // Opens an existing package; with readOnly set, only the reader is created.
            try
            {
                this.fullName = path;
                // No header is passed here, because an existing package supplies its own, which
                // the reader reads.
                InitWriter(FileMode.Open, null, readOnly ? FileAccess.Read : FileAccess.ReadWrite);

                // Init reader after the header was read
                InitReader();

                // The writer has no header of its own here; Add and Remove update NumberOfFiles on
                // the one read from the file.
                if (thisWriter != null)
                    thisWriter.Header = thisReader.Header;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Out-of-range values while reading point to a malformed file and are reported as
                // a corrupted package.
                throw new InvalidOperationException(ErrorMessagesResource.ErrorReadingCorruptedPackage, ex);
            }
            catch (Exception)
            {
                // Any other failure closes what was opened before rethrowing, so the file is not
                // left open.
                Close();
                throw;
            }
        }

        /// <summary>
        /// Finalizes the instance.
        /// </summary>
        ~PackageFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets package compression method.
        /// </summary>
        public PackageCompressionMethod CompressionMethod
        {
            get
            {
                // Read from the reader's header, so available only while the package is open.
                return thisReader.Header.Method;
            }
        }

        /// <summary>
        /// Gets a read-only list of all the available file names in the package.
        /// </summary>
        public ReadOnlyCollection<PackageEntry> Entries
        {
            get
            {
                // A read-only view over the live list, so it reflects later Add and Remove calls.
                return packageEntries.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the full path to the package file.
        /// </summary>
        public string FullName
        {
            get
            {
                return this.fullName;
            }
        }

        /// <summary>
        /// Returns true if the package has files added or removed.
        /// </summary>
        public bool HasChanges
        {
            // Set by Add and Remove; decides whether Dispose writes the headers and blocks
            // ValidateEntries.
            get;
            private set;
        }

        /// <summary>
        /// Gets the id of the package.
        /// </summary>
        public Guid Id
        {
            get
            {
                return thisReader.Header.Id;
            }
        }

        /// <summary>
        /// Gets the optional package manifest.
        /// </summary>
        public string Manifest
        {
            get
            {
                return thisReader.Header.MainManifest;
            }
        }

        /// <summary>
        /// Adds the specified file to the package.
        /// </summary>
        /// <param name="fileName">The name of the file to add to the package.</param>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> 
        ///     is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">
        ///     <para><paramref name="fileName"/> is empty.</para>
        /// </exception>
        /// <exception cref="NotSupportedException"><paramref name="fileName"/> 
        ///     refers to a non-file device, such as, "con:", "com1:", "lpt1:", etc. 
        ///     in an NTFS environment.</exception>
        /// <exception cref="FileNotFoundException"><paramref name="fileName"/> 
        ///     refers to a non-file device, such as, "con:", "com1:", "lpt1.:", etc. 
        ///     in a non-NTFS environment.</exception>
        /// <exception cref="ObjectDisposedException">Methods were called 
        ///     after the underlying package was closed.</exception>
        /// <exception cref="UnauthorizedAccessException"><para>The access 
        ///     requested is not permitted by the operating system for the 
        ///     specified <paramref name="fileName"/>.</para>
        ///     <para>-or-</para> 
        ///     <para>Package is read only</para></exception>
        /// <exception cref="PathTooLongException"><para>The specified path and/or file 
        ///     name exceeded the system-defined maximum length. For example, on 
        ///     Windows-based platforms, paths must not exceed 248 characters, and 
        ///     file names must not exceed 260 characters.</para>
        ///     <para>-or-</para>
        ///     <para>The stream table has reached capacity and no more entries 
        ///     can be added.</para></exception>
        /// <exception cref="DirectoryNotFoundException"><para>The specified 
        ///     path is invalid; for example, it is on an unmapped drive.
        ///     </para></exception>
        /// <exception cref="FileNotFoundException"><para>An I/O error or a security 
        ///     error occurred.</para></exception>
        /// <exception cref="InvalidOperationException"><paramref name="fileName"/> 
        ///     is equal to the full name of the package.</exception>
        /// <exception cref="IOException"><para><paramref name="fileName"/> includes 
        ///     an incorrect or invalid syntax for a file name, directory name, 
        ///     or volume label syntax.</para></exception>
        public void Add([NotNull] string fileName)
        {
            Add(fileName, string.Empty);
        }

        /// <summary>
        /// Adds the specified file to the package.
        /// </summary>
        /// <param name="fileName">The name of the file to add to the package.</param>
        /// <param name="manifest">External manifest string.</param>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> 
        ///     is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">
        ///     <para><paramref name="fileName"/> is empty.</para>
        /// </exception>
        /// <exception cref="NotSupportedException"><paramref name="fileName"/> 
        ///     refers to a non-file device, such as, "con:", "com1:", "lpt1:", etc. 
        ///     in an NTFS environment.</exception>
        /// <exception cref="FileNotFoundException"><paramref name="fileName"/> 
        ///     refers to a non-file device, such as, "con:", "com1:", "lpt1.:", etc. 
        ///     in a non-NTFS environment.</exception>
        /// <exception cref="ObjectDisposedException">Methods were called 
        ///     after the underlying package was closed.</exception>
        /// <exception cref="UnauthorizedAccessException"><para>The access 
        ///     requested is not permitted by the operating system for the 
        ///     specified <paramref name="fileName"/>.</para>
        ///     <para>-or-</para> 
        ///     <para>Package is read only</para></exception>
        /// <exception cref="PathTooLongException"><para>The specified path and/or file 
        ///     name exceeded the system-defined maximum length. For example, on 
        ///     Windows-based platforms, paths must not exceed 248 characters, and 
        ///     file names must not exceed 260 characters.</para>
        ///     <para>-or-</para>
        ///     <para>The stream table has reached capacity and no more entries 
        ///     can be added.</para></exception>
        /// <exception cref="DirectoryNotFoundException"><para>The specified 
        ///     path is invalid; for example, it is on an unmapped drive.
        ///     </para></exception>
        /// <exception cref="FileNotFoundException"><para>An I/O error or a security 
        ///     error occurred.</para></exception>
        /// <exception cref="InvalidOperationException"><paramref name="fileName"/> 
        ///     is equal to the full name of the package.</exception>
        /// <exception cref="IOException"><para><paramref name="fileName"/> includes 
        ///     an incorrect or invalid syntax for a file name, directory name, 
        ///     or volume label syntax.</para></exception>
        public void Add([NotNull]string fileName, [NotNull]string manifest)
        {
            // Compares path strings only, ignoring case, against the package's own FullName.
            if (fileName.Equals(fullName, StringComparison.CurrentCultureIgnoreCase))
            {
                throw new InvalidOperationException("Cannot add the current package file");
            }

            // Read-only packages open a read-only stream and have no writer, so writes stop here.
            if (!baseStream.CanWrite)
            {
                throw new InvalidOperationException("Package was opened read only!");
            }

            // The Manifest setter rejects null with ArgumentOutOfRangeException.
            var entry = new PackageEntry(fileName)
            {
                Manifest = manifest
            };

            // Written to the file before the list and count change, so a failed write leaves them
            // as they were.
            thisWriter.Add(entry);
            packageEntries.Add(entry);
            // The header count is a short, so it holds up to 32767 entries; 32768 would cast to
            // -32768.
            thisWriter.Header.NumberOfFiles = (short)packageEntries.Count;
            HasChanges = true;
        }

        /// <summary>
        /// Close the package file and passes <see langword="null"/> to 
        /// <see cref="PackageReader"/> and <see cref="PackageWriter"/> instance.
        /// </summary>
        public void Close()
        {
            // Same as Dispose; after it the reader, writer and entry list are gone.
            Dispose();
        }

        #region IDisposable
        /// <summary>Closes the package and calls the garbage collector.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Extracts a specified file from the package and copies it to a directory.
        /// </summary>
        /// <param name="index">The entry index of the file inside the package.</param>
        /// <param name="path">The path where the extracted file will be copied to.</param>
        /// <exception cref="ArgumentNullException">Either <paramref name="index"/> or <paramref name="path"/> is 
        ///     <see langword="null"/></exception>
        /// <exception cref="IndexOutOfRangeException">File name could not be found.</exception>
        /// <exception cref="PathTooLongException">Either <paramref name="path"/> or 
        ///     the extracted filename is too long.</exception>
        /// <exception cref="UnauthorizedAccessException">Missing write permission for 
        ///     extracted file path or directories.</exception>
        public FileInfo Extract(int index, string path)
        {
            return Extract(index, path, true);
        }

        /// <summary>
        /// Extracts a specified file from the package and copies it to a directory.
        /// </summary>
        /// <param name="index">The entry index of the file inside the package.</param>
        /// <param name="path">The path where the extracted file will be copied to.</param>
        /// <param name="useOriginalNameAsRelativePath">Specifies whether the name property
        /// of the entry is to be treated as relative path for the extraction</param>
        /// <exception cref="ArgumentNullException">Either <paramref name="index"/> or <paramref name="path"/> is 
        ///     <see langword="null"/></exception>
        /// <exception cref="IndexOutOfRangeException">File name could not be found.</exception>
        /// <exception cref="PathTooLongException">Either <paramref name="path"/> or 
        ///     the extracted filename is too long.</exception>
        /// <exception cref="UnauthorizedAccessException">Missing write permission for 
        ///     extracted file path or directories.</exception>
        public FileInfo Extract(int index, string path, bool useOriginalNameAsRelativePath)
        {
            // The offset is recomputed from the start of the file each time, so the cost grows
            // with the index.
            return thisReader.Extract(packageEntries[index], GetOffset(index), path, useOriginalNameAsRelativePath);
        }

        /// <summary>
        /// Extracts the whole package to a directory.
        /// </summary>
        /// <param name="path">The path where the package will be extracted to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is 
        ///     <see langword="null"/> or <see cref="string.Empty"/>.</exception>
        /// <exception cref="PathTooLongException">Either <paramref name="path"/> or 
        ///     the extracted filename is too long.</exception>
        /// <exception cref="UnauthorizedAccessException">Missing write permission for extracted 
        ///     file path or directories.</exception>
        public void ExtractAll(string path)
        {
            // Extracts all entries, treating their names as relative paths.
            thisReader.ExtractAll(packageEntries, path, true);
        }

        /// <summary>
        /// Extracts the whole package to a directory.
        /// </summary>
        /// <param name="path">The path where the package will be extracted to.</param>
        /// <param name="useOriginalNameAsRelativePath">Specifies whether the name property
        /// of the single package entries is to be treated as relative path for the extraction</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is 
        ///     <see langword="null"/> or <see cref="string.Empty"/>.</exception>
        /// <exception cref="PathTooLongException">Either <paramref name="path"/> or 
        ///     the extracted filename is too long.</exception>
        /// <exception cref="UnauthorizedAccessException">Missing write permission for extracted 
        ///     file path or directories.</exception>
        public void ExtractAll(string path, bool useOriginalNameAsRelativePath)
        {
            thisReader.ExtractAll(packageEntries, path, useOriginalNameAsRelativePath);
        }

        /// <summary>
        /// Gets the index of the first entry that matches the <paramref name="fileName"/>.
        /// </summary>
        /// <param name="fileName">The name of the file to search for.</param>
        /// <returns>The index of the entry found, -1 otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is 
        ///     <see langword="null"/> or <see cref="string.Empty"/>.</exception>
        public int GetFileIndex(string fileName)
        {
            // Returns the first match only; Add does not reject duplicate names, so later ones are
            // reached by index.
            int index = -1;
            foreach (PackageEntry entry in this.packageEntries)
            {
                index++;
                // Matching uses the current culture, ignoring case; a null fileName matches
                // nothing and gives -1.
                if (entry.Name.Equals(fileName, StringComparison.CurrentCultureIgnoreCase))
                    return index;
            }

            return -1;
        }

        /// <summary>Removes a file from package.</summary>
        /// <param name="index">Index of the file to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException">Index is bigger then package file count.</exception>
        /// <exception cref="InvalidOperationException">Package opened as read only.</exception>
        /// <exception cref="UnauthorizedAccessException">Package could not be opened for write.</exception>
        /// <exception cref="ObjectDisposedException">Methods were called after the 
        ///     underlying package was closed.</exception>
        public void Remove(int index)
        {
            if (!baseStream.CanWrite)
            {
                throw new InvalidOperationException("Package was opened read only!");
            }

            // The offset must be taken before RemoveAt, while the entry still counts toward it.
            this.thisWriter.Remove(GetOffset(index), packageEntries[index]);
            packageEntries.RemoveAt(index);
            // Kept in step with the list, as in Add.
            thisWriter.Header.NumberOfFiles = (short)packageEntries.Count;
            HasChanges = true;
        }

        /// <summary>
        /// Checks all the entries of the package for corruption.
        /// </summary>
        /// <exception cref="InvalidOperationException">Package has changes, validate not possible.</exception>
        public bool ValidateEntries()
        {
            // Header changes reach the file only on Dispose, so validating now would check a file
            // that does not match the entries.
            if (HasChanges)
            {
                throw new InvalidOperationException("Package has changes. Validate not possible!");
            }

            return thisReader.CheckPackage();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call does any work; later calls just keep disposed set.
            if (!disposed)
            {
                try
                {
                    // The finalizer path only drops references; headers are written and the stream
                    // closed only on an explicit Dispose or Close.
                    if (disposing && baseStream != null)
                    {
                        if (HasChanges)
                        {
                            // Headers go out before the stream closes; clearing HasChanges keeps
                            // them from being written twice.
                            this.thisWriter.CloseHeaders();
                            HasChanges = false;
                        }

                        baseStream.Close();
                        thisReader.Dispose();
                        if (thisWriter != null)
                            thisWriter.Dispose();
                    }
                }
                finally
                {
                    // Cleared even if closing throws, so later calls fail instead of using a
                    // half-closed stream.
                    this.baseStream = null;
                    this.packageEntries = null;
                    this.thisReader = null;
                    this.thisWriter = null;
                }
            }

            disposed = true;
        }

        private int GetOffset(int index)
        {
            if (index < 0 || index >= packageEntries.Count)
            {
                // Valid range is 0 to Count - 1; with 3 entries the message reads "0 <= index <
                // 3".
                throw new ArgumentOutOfRangeException(
                    "index", index, string.Format(CultureInfo.InvariantCulture, "0 <= index < {0}", packageEntries.Count));
            }

            // E.g. a header of 40 bytes and entries of 119 and 65 bytes: entry 2 starts at 40 +
            // 119 + 65 = 224.
            int offset = thisReader.Header.Size;
            for (int i = 0; i < index; i++) offset += packageEntries[i].Size;
            return offset;
        }

        /// <summary>
        /// Initializes the package reader. This function assumes 
        /// the package file is already opened and the 
        /// package's header is already created/read.
        /// </summary>
        private void InitReader()
        {
            // The reader gets the name without extension, e.g. "Cell1" for "Cell1.pkg".
            string fileName = Path.GetFileNameWithoutExtension(fullName);
            thisReader = new PackageReader(baseStream, fileName);
            packageEntries = thisReader.GetAllEntries();
        }

        /// <summary>
        /// Initializes <see cref="PackageWriter"/>.
        /// </summary>
        /// <param name="mode">The mode to open package.</param>
        /// <param name="superHeader">The initial package header to write.</param>
        /// <param name="access">The access for the package.</param>
        private void InitWriter(FileMode mode, PackageHeader superHeader, FileAccess access)
        {
            // The three-argument FileStream shares the file for reading only, so no other writer
            // can open it while the package is open.
            baseStream = new FileStream(this.fullName, mode, access);

            // Read-only packages get no writer; Add and Remove detect that through CanWrite.
            if (access != FileAccess.Read)
                thisWriter = new PackageWriter(baseStream, superHeader);
        }
    }
}
