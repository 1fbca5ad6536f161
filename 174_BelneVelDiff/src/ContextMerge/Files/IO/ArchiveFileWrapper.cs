/*
 * Adapts an archive entry to the IFile interface used by the merge tree, so name, streams and
 * removal go straight to the entry. The icon and the linked external-file record are looked up
 * through Root only when first read, not at construction. CopyTo streams the content first. When
 * the target is also an archive wrapper without its own record, CopyTo then creates one from the
 * source record's display name and manifest, registers it with Root's device controller, and
 * rebuilds the target's lookup so the new record is found. Remove deletes the entry and any
 * record, then rebuilds the lookup in the same way.
 */
namespace BelneVel.Diff.ContextMerge.Files.IO
{
   using System;
   using System.IO;

   using Syritia.Archive;

   using BelneVel.Atoms.Device;
   using BelneVel.CoreUtil.IO;

   /// <summary>
   /// Archive file wrapper.
   /// </summary>
   public class ArchiveFileWrapper : IFile
   {
      /// <summary>
      /// Filled once by Root.GetIcon on the first read of Icon; later reads reuse the cached value.
      /// </summary>
      private readonly Lazy<object> lazyIcon;

      /// <summary>
      /// Not readonly because CopyTo and Remove replace it with a fresh Lazy, which makes the next
      /// read ask Root again instead of returning a cached record or a cached null.
      /// </summary>
      private Lazy<IExternalFile> lazyExternalFile;

      /// <summary>
      /// Initializes a new instance of the <see cref="ArchiveFileWrapper"/> class.
      /// </summary>
      /// <param name="root">Root file object.</param>
      /// <param name="parent">The parent folder.</param>
      /// <param name="archiveFile">Archive file.</param>
      public ArchiveFileWrapper(
         ExternalFilesWrapper root,
         ArchiveFolderWrapper parent,
         IArchiveFile archiveFile)
      {
         this.Root = root;
         this.Parent = parent;
         this.ArchiveFile = archiveFile;
         // Both lambdas capture this and read Root, so Root must be assigned before either Lazy is
         // first read; the assignments above ensure that.
         this.lazyIcon = new Lazy<object>(() => this.Root.GetIcon(this));
         this.lazyExternalFile = new Lazy<IExternalFile>(() => this.Root.GetExternalFile(this.ArchiveFile));
      }

      /// <inheritdoc />
      public string Name => this.ArchiveFile.Name;

      /// <inheritdoc />
      public string FullName => this.ArchiveFile.FullName;

      /// <inheritdoc />
      public object Icon => this.lazyIcon.Value;

      /// <inheritdoc />
      public void CopyTo(IFile targetFile)
      {
         using (var sourceStream = this.OpenRead())
         {
            using (var targetStream = targetFile.OpenWrite())
            {
               StreamCopy.CopyStream(sourceStream, targetStream);
            }
         }

         // Only archive-to-archive copies carry the external-file record; any other IFile target
         // receives the content alone.
         if (!(targetFile is ArchiveFileWrapper witWrapperTarget))
         {
            return;
         }

         var externalFileWit = this.ExternalFile;
         // A record is created only when the target has none and the source has one. For example,
         // a target with no record and a source whose manifest is M gets a new record with
         // manifest M and ArchiveFolderPath set to the target entry's full name. A target that
         // already has a record keeps it unchanged.
         if (witWrapperTarget.ExternalFile == null && externalFileWit != null)
         {
            var targetExternal = (IExternalFile)witWrapperTarget.Root.ObjectStore
                                                                 .DomainObjectManager.CreateDomainObject(typeof(IExternalFile));
            targetExternal.DisplayName = externalFileWit.DisplayName;
            targetExternal.Manifest = externalFileWit.Manifest;
            targetExternal.ArchiveFolderPath = witWrapperTarget.ArchiveFile.FullName;
            witWrapperTarget.Root.DeviceController.ExternalFiles.Add(targetExternal);
            // The check above has already evaluated the target's Lazy, possibly caching null, so
            // it must be replaced for the new record to become visible.
            witWrapperTarget.lazyExternalFile = new Lazy<IExternalFile>(() => witWrapperTarget.Root.GetExternalFile(witWrapperTarget.ArchiveFile));
         }
      }

      /// <inheritdoc />
      public void Remove()
      {
         this.ArchiveFile.Remove();
         // An entry without a record only has its archive entry removed.
         this.ExternalFile?.Remove();
         // Rebuilt so that later reads, such as IsLocked, query Root again instead of returning
         // the record just removed.
         this.lazyExternalFile = new Lazy<IExternalFile>(() => this.Root.GetExternalFile(this.ArchiveFile));
      }

      /// <inheritdoc />
      public Stream OpenWrite()
      {
         return this.ArchiveFile.OpenWrite();
      }

      /// <inheritdoc />
      public Stream OpenRead()
      {
         return this.ArchiveFile.OpenRead();
      }

      /// <inheritdoc />
      public bool IsLocked => this.ExternalFile?.Manifest.AdditionType
         == ExternalFileAdditionType.Automatic;

      /// <inheritdoc />
      public string LockedDescription => this.ExternalFile?.Manifest.AdditionType
         == ExternalFileAdditionType.Automatic ? Properties.Resources.FileAutomaticGenerated : string.Empty;

      /// <summary>
      /// Gets the control file.
      /// </summary>
      public IArchiveFile ArchiveFile { get; }

      /// <summary>
      /// Gets the root file object.
      /// </summary>
      public ExternalFilesWrapper Root { get; }

      /// <summary>
      /// Gets the external file.
      /// </summary>
      private IExternalFile ExternalFile => this.lazyExternalFile.Value;

      /// <inheritdoc />
      public IExternalFile GetExternalFile()
      {
         return this.ExternalFile;
      }

      /// <summary>
      /// Gets the parent folder.
      /// </summary>
      public ArchiveFolderWrapper Parent { get; }
   }
}
