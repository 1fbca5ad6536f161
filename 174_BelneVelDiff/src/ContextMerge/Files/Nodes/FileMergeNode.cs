/*
 * Tree node that pairs a receiver-side target file with a sender-side source file, where either
 * may be null. ComputeMergeAction decides the action: both present gives Forbidden if the comparer
 * finds them equal and Change otherwise, only a target gives Delete, and only a source gives Add.
 * Each call of UpdateMergeAction deletes the temp copies, and an actual change of action also
 * resets the selection to false. Temp copies are extracted on demand into the parent's TempPath.
 * Watchers on those copies byte-compare them with the originals to set the TempDiffersToOriginal
 * flags. The description is built lazily and rebuilt with PropertyChanged whenever the action,
 * selection or temp flags change.
 */
namespace BelneVel.Diff.ContextMerge.Files.Nodes
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.IO;
   using System.Text;

   using JetBrains.Annotations;

   using BelneVel.CoreUtil.IO;
   using BelneVel.Diff.ContextMerge.Files.Comparer;
   using BelneVel.Diff.ContextMerge.Files.IO;
   using BelneVel.Diff.Properties;
   using BelneVel.Merge;
   using BelneVel.Merge.UI;

   /// <summary>
   /// Node for a file in file merge environment.
   /// </summary>
   public sealed class FileMergeNode : IFilesMergeNode
   {
      /// <summary>
      /// Makes Dispose idempotent, whether it is reached from Dispose() or from the finalizer.
      /// </summary>
      private bool disposed;

      private bool isExpanded;

      private bool isSelected;

      private bool isVisible;

      /// <summary>
      /// Replaced rather than reset by UpdateMergeDescription, so the text is only rebuilt when
      /// MergeDescription is next read.
      /// </summary>
      private Lazy<string> lazyMergeDescription;

      /// <summary>
      /// Tri-state selection; the description code treats both null and false as not selected.
      /// </summary>
      private bool? sourceSelected;

      /// <summary>
      /// Null until the source copy is first extracted; each new extraction replaces it, and the
      /// old watcher is disposed first.
      /// </summary>
      private FileSystemWatcher sourceTempFileWatcher;

      /// <summary>
      /// Same as the source watcher, but for the target copy.
      /// </summary>
      private FileSystemWatcher targetTempFileWatcher;

      internal FileMergeNode(
         [CanBeNull] DirectoryMergeNode parent,
         [CanBeNull] IFile targetFile,
         [CanBeNull] IFile sourceFile,
         [CanBeNull] object icon)
      {
         this.ParentDirectoryNode = parent;
         this.TargetFile = targetFile;
         this.SourceFile = sourceFile;
         // Prefers the target's name and falls back to the source's name.
         this.Name = targetFile?.Name ?? sourceFile?.Name;
         this.Icon = icon;
         // Starting value, assigned directly, so no events fire and no temp files are touched
         // until UpdateMergeAction runs.
         this.MergeAction = MergeAction.Forbidden;
         this.TargetTempDiffersToOriginal = false;
         this.SourceTempDiffersToOriginal = false;
         this.lazyMergeDescription = new Lazy<string>(this.GetMergeDescription);
         this.IsVisible = true;
         this.sourceSelected = false;
      }

      /// <summary>
      /// Finalizes an instance of the <see cref="FileMergeNode"/> class.
      /// </summary>
      ~FileMergeNode()
      {
         // Also unhooks and disposes the watchers when the node is collected without an explicit
         // Dispose.
         this.Dispose(false);
      }

      /// <inheritdoc/>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <inheritdoc />
      [CanBeNull]
      public DirectoryMergeNode RootDirectoryNode => this.ParentDirectoryNode?.RootDirectoryNode;

      /// <summary>
      /// Gets the parent directory where this file is stored.
      /// </summary>
      [CanBeNull]
      public DirectoryMergeNode ParentDirectoryNode { get; }

      /// <inheritdoc />
      [CanBeNull]
      public IMergeNode Parent => this.ParentDirectoryNode;

      /// <inheritdoc />
      [CanBeNull]
      public MergeStatus MergeStatus
      {
         get
         {
            // No status is reported for selectable nodes. A disabled node gets IsEnabled false,
            // and gets its description as a hint unless its action is Forbidden. For example, a
            // Change node with a locked target gives a disabled status whose notification is the
            // description.
            if (this.IsSelectionEnabled)
            {
               return null;
            }

            var mergeStatus = new MergeStatus { IsEnabled = this.IsSelectionEnabled };
            if (this.MergeAction != MergeAction.Forbidden)
            {
               mergeStatus.Notification = this.MergeDescription;
               mergeStatus.NotificationType = NotificationType.Hint;
            }

            return mergeStatus;
         }
      }

      /// <inheritdoc />
      [NotNull]
      public string Name { get; }

      /// <inheritdoc />
      [CanBeNull]
      public object Icon { get; }

      /// <inheritdoc />
      public bool HasChildren => false;

      /// <inheritdoc />
      public IReadOnlyCollection<IMergeNode> Children => null;

      /// <summary>
      /// Gets the computed merge action.
      /// </summary>
      public MergeAction MergeAction { get; private set; }

      /// <summary>
      /// Gets the human readable description of the merge process.
      /// Need to build this lazy because on sender or receiver side we might have different
      /// files names (e.g. Welding_Checker vs. Welding -> same functionality copied with different name).
      /// </summary>
      [CanBeNull]
      public string MergeDescription => this.lazyMergeDescription.Value;

      /// <inheritdoc />
      public bool IsSelectionEnabled
      {
         get
         {
            // Add and unknown actions are selectable and Forbidden never is. Change and Delete are
            // blocked only when a target exists and reports IsLocked; for an ArchiveFileWrapper,
            // that means its record's addition type is Automatic.
            switch (this.MergeAction)
            {
               case MergeAction.Forbidden:
               {
                  return false;
               }

               case MergeAction.Add:
               {
                  return true;
               }

               case MergeAction.Change:
               case MergeAction.Delete:
               {
                  return this.TargetFile == null || !this.TargetFile.IsLocked;
               }

               default:
               {
                  return true;
               }
            }
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether file in receiver environment can be replaced.
      /// true: file in receiver environment should be replaced
      /// false: file in receiver environment should NOT be replaced.
      /// </summary>
      public bool? SourceSelected
      {
         get => this.sourceSelected;
         // Setting through the property always propagates to the parent; internal callers can skip
         // that by calling SetSourceSelectedInternal.
         set => this.SetSourceSelectedInternal(value, true);
      }

      /// <summary>
      /// Marks whether the node is visible in the user interface.
      /// </summary>
      public bool IsVisible
      {
         get => this.isVisible;
         set
         {
            // Setting the current value again raises no PropertyChanged; IsSelected and IsExpanded
            // follow the same rule.
            if (value == this.isVisible)
            {
               return;
            }

            this.isVisible = value;
            this.OnPropertyChanged(nameof(this.IsVisible));
         }
      }

      /// <summary>
      /// Checks whether the node is selected in the user interface.
      /// </summary>
      public bool IsSelected
      {
         get => this.isSelected;
         set
         {
            if (value == this.isSelected)
            {
               return;
            }

            this.isSelected = value;
            this.OnPropertyChanged(nameof(this.IsSelected));
         }
      }

      /// <summary>
      /// Marks whether the node is expanded in the user interface.
      /// </summary>
      public bool IsExpanded
      {
         get => this.isExpanded;
         set
         {
            if (value == this.isExpanded)
            {
               return;
            }

            this.isExpanded = value;
            this.OnPropertyChanged(nameof(this.IsExpanded));
         }
      }

      /// <inheritdoc/>
      public void Dispose()
      {
         this.Dispose(true);
         // Needed because Dispose(true) has already released the watchers the finalizer would
         // otherwise handle.
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Gets the existing project file.
      /// </summary>
      [CanBeNull]
      public IFile TargetFile { get; private set; }

      /// <summary>
      /// Gets the existing archive file.
      /// </summary>
      [CanBeNull]
      public IFile SourceFile { get; }

      /// <summary>
      /// Gets a value indicating whether changes on temporary copy of receiver file
      /// are made.
      /// </summary>
      public bool TargetTempDiffersToOriginal { get; private set; }

      /// <summary>
      /// Gets a value indicating whether changes on temporary copy of archive file
      /// are made.
      /// </summary>
      public bool SourceTempDiffersToOriginal { get; private set; }

      /// <summary>
      /// Gets the path to temporary source archive file.
      /// </summary>
      /// <returns>Path to temporary file.</returns>
      public string GetSourceTempFile()
      {
         // An existing copy is returned without being extracted again, so user edits survive
         // repeated calls. A node without a source gets the empty string back, and no watcher is
         // created.
         string tempFilePath = this.GetSourceTempFilePath();
         if (this.SourceFile == null || File.Exists(tempFilePath))
         {
            return tempFilePath;
         }

         ExtractTempFile(this.SourceFile, tempFilePath);
         // The old watcher is unhooked first so that only one watcher reports on the fresh copy.
         DisposeFileSystemWatcher(this.sourceTempFileWatcher, this.OnSourceTempFileChanged);
         this.sourceTempFileWatcher = InitFileSystemWatcher(tempFilePath, this.OnSourceTempFileChanged);
         return tempFilePath;
      }

      /// <summary>
      /// Gets the path to temporary receiver file.
      /// </summary>
      /// <returns>Path to temporary file.</returns>
      public string GetTargetTempFile()
      {
         // Mirrors GetSourceTempFile for the receiver side, using the Target- prefix and the
         // target watcher.
         string tempFilePath = this.GetTargetTempFilePath();
         if (this.TargetFile == null || File.Exists(tempFilePath))
         {
            return tempFilePath;
         }

         ExtractTempFile(this.TargetFile, tempFilePath);
         DisposeFileSystemWatcher(this.targetTempFileWatcher, this.OnTargetTempFileChanged);
         this.targetTempFileWatcher = InitFileSystemWatcher(tempFilePath, this.OnTargetTempFileChanged);
         return tempFilePath;
      }

      /// <summary>
      /// Resets the temporary archive file.
      /// </summary>
      public void ResetSourceTempFile()
      {
         // The watcher is detached before deletion so that its handler stops comparing a file that
         // is about to vanish.
         DisposeFileSystemWatcher(this.sourceTempFileWatcher, this.OnSourceTempFileChanged);
         var filePath = this.GetSourceTempFilePath();
         // The empty path returned for a missing source is skipped here.
         if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
         {
            File.Delete(filePath);
         }

         // With the copy gone, nothing differs from the original any more, so the flag and the
         // description are reset.
         this.UpdateSourceTempDiffersToOriginal(false);
      }

      /// <summary>
      /// Resets the temporary receiver file.
      /// </summary>
      public void ResetTargetTempFile()
      {
         DisposeFileSystemWatcher(this.targetTempFileWatcher, this.OnTargetTempFileChanged);
         var filePath = this.GetTargetTempFilePath();
         if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
         {
            File.Delete(filePath);
         }

         this.UpdateTargetTempDiffersToOriginal(false);
      }

      /// <inheritdoc />
      public override string ToString()
      {
         return $"{this.Name} ({this.MergeAction}) => Execute = {this.SourceSelected}";
      }

      internal void UpdateMergeAction(IFileComparer comparer, IFile newTargetFile)
      {
         // Used by the add actions to attach the target they just created before the action is
         // recomputed.
         this.TargetFile = newTargetFile;
         this.UpdateMergeAction(comparer);
      }

      internal void UpdateMergeAction(IFileComparer comparer)
      {
         var newMergeAction = this.ComputeMergeAction(comparer);
         this.UpdateMergeAction(newMergeAction);
      }

      internal void SetSourceSelectedInternal(bool? value, bool updateParent)
      {
         // Repeating the same value is ignored, so neither the description nor the parent is
         // touched.
         if (this.sourceSelected == value)
         {
            return;
         }

         this.sourceSelected = value;

         // this notification is for attaching components in the UI
         // outside we need to know always which one is active
         this.OnPropertyChanged(nameof(this.SourceSelected));
         // Selection changes which closing sentence the description ends with, so it must be
         // rebuilt.
         this.UpdateMergeDescription();
         // UpdateMergeAction passes false, so its internal reset does not trigger a parent
         // recalculation.
         if (updateParent)
         {
            this.ParentDirectoryNode?.UpdateSourceSelectedByChild();
         }
      }

      /// <summary>
      /// Extracts the archive file content to a related temporary directory on hard disk
      /// to compare it with its project version (not known if they are different, but gives
      /// good performance for comparison).
      /// </summary>
      /// <param name="file">The archive file.</param>
      /// <param name="tempFilePath">The path to temporary file.</param>
      private static void ExtractTempFile(IFile file, string tempFilePath)
      {
         var dir = Path.GetDirectoryName(tempFilePath);
         // Creates TempPath on first use.
         if (dir != null && !Directory.Exists(dir))
         {
            Directory.CreateDirectory(dir);
         }

         using (var src = file.OpenRead())
         {
            // FileMode.Create truncates any leftover file at the path. The share flags let other
            // processes open the copy while the write is in progress.
            using (var dst = new FileStream(tempFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
               src.CopyTo(dst);
            }
         }
      }

      private static bool CheckForDifferences(IFile file, string tempFilePath)
      {
         // Reports no difference when there is no original, the path is empty, or the copy does
         // not exist.
         if (file == null
             || string.IsNullOrEmpty(tempFilePath)
             || !File.Exists(tempFilePath))
         {
            return false;
         }

         // slow file validation -> compare every single byte
         using (var streamA = file.OpenRead())
         {
            // Opened with FileShare.ReadWrite so that a program still holding the copy open does
            // not block the read. Other lock conflicts surface as IOException in the change
            // handlers.
            using (var streamB = new FileStream(
                               tempFilePath,
                               FileMode.Open,
                               FileAccess.Read,
                               FileShare.ReadWrite))
            {
               return !FileMergeComparer.AreBinaryEqual(streamA, streamB);
            }
         }
      }

      private static FileSystemWatcher InitFileSystemWatcher(string filePath, FileSystemEventHandler fileChanged)
      {
         // Watches the copy's directory filtered to its file name; the result is null when the
         // path has no directory part.
         var path = Path.GetDirectoryName(filePath);
         var fileName = Path.GetFileName(filePath);

         if (path == null)
         {
            return null;
         }

         var watcher = new FileSystemWatcher(path, fileName);
         watcher.IncludeSubdirectories = false;
         // The handler is attached before raising is enabled, so no early event is lost.
         watcher.Changed += fileChanged;
         watcher.EnableRaisingEvents = true;

         return watcher;
      }

      private static void DisposeFileSystemWatcher(FileSystemWatcher watcher, FileSystemEventHandler fileChanged)
      {
         if (watcher == null)
         {
            return;
         }

         // Unhooked before disposing so that the node is no longer referenced by the watcher's
         // event.
         watcher.Changed -= fileChanged;
         watcher.Dispose();
      }

      private MergeAction ComputeMergeAction(IFileComparer comparer)
      {
         // For example, target and source both present with different bytes gives Change, and
         // identical bytes gives Forbidden.
         if (this.TargetFile != null && this.SourceFile != null)
         {
            using (var projectStream = this.TargetFile.OpenRead())
            {
               using (var archiveStream = this.SourceFile.OpenRead())
               {
                  // Both streams stay open only for the duration of the comparer call.
                  if (comparer.AreEqual(this.TargetFile.Name, projectStream, this.SourceFile.Name, archiveStream))
                  {
                     return MergeAction.Forbidden;
                  }

                  return MergeAction.Change;
               }
            }
         }

         if (this.TargetFile != null && this.SourceFile == null)
         {
            return MergeAction.Delete;
         }

         if (this.TargetFile == null && this.SourceFile != null)
         {
            return MergeAction.Add;
         }

         // A node with neither a target nor a source has no valid action.
         throw new InvalidOperationException("File merge node found with no archive files!");
      }

      private void UpdateMergeAction(MergeAction value)
      {
         // Events and the selection reset fire only when the action actually changes.
         if (this.MergeAction != value)
         {
            this.MergeAction = value;
            this.OnPropertyChanged(nameof(this.MergeAction));
            this.OnPropertyChanged(nameof(this.IsSelectionEnabled));

            // if merge action changed, update source selection
            this.SetSourceSelectedInternal(false, false);
            this.UpdateMergeDescription();
         }

         // Runs on every update, because temp copies were made from the old contents and may no
         // longer match.
         this.ResetSourceTempFile();
         this.ResetTargetTempFile();
      }

      private void UpdateTargetTempDiffersToOriginal(bool value)
      {
         // Unchanged values are ignored, so repeated watcher events do not rebuild the
         // description.
         if (value == this.TargetTempDiffersToOriginal)
         {
            return;
         }

         this.TargetTempDiffersToOriginal = value;
         this.OnPropertyChanged(nameof(this.TargetTempDiffersToOriginal));
         this.UpdateMergeDescription();
      }

      private void UpdateSourceTempDiffersToOriginal(bool value)
      {
         if (value == this.SourceTempDiffersToOriginal)
         {
            return;
         }

         this.SourceTempDiffersToOriginal = value;
         this.OnPropertyChanged(nameof(this.SourceTempDiffersToOriginal));
         this.UpdateMergeDescription();
      }

      private void UpdateMergeDescription()
      {
         // Creating a new Lazy defers the string building until a reader asks for MergeDescription
         // again.
         this.lazyMergeDescription = new Lazy<string>(this.GetMergeDescription);
         this.OnPropertyChanged(nameof(this.MergeDescription));
      }

      /// <summary>
      /// Creates the human readable description of the merge action.
      /// </summary>
      /// <returns>Merge description.</returns>
      private string GetMergeDescription()
      {
         var builder = new StringBuilder();
         // Example: Change, selected, with an edited source copy gives the FileDifferent line,
         // then TempSourceFileModified, then ModifiedSourceFileWillBeTaken. An action not listed
         // in the switch yields an empty string.
         switch (this.MergeAction)
         {
            case MergeAction.Forbidden:
            {
               builder.AppendLine(string.Format(Resources.FileIdentical, this.Name));
               builder.Append(Resources.NoChangesWillBeDone);
               break;
            }

            case MergeAction.Change:
            {
               builder.AppendLine(string.Format(Resources.FileDifferent, this.Name));
               // The lock text appears only for a blocked node that is not selected.
               if (!this.IsSelectionEnabled && this.TargetFile != null)
               {
                  if (!this.SourceSelected.HasValue
                      || !this.SourceSelected.Value)
                  {
                     builder.AppendLine(this.TargetFile.LockedDescription);
                  }
               }

               if (this.SourceTempDiffersToOriginal)
               {
                  builder.AppendLine(Resources.TempSourceFileModified);
               }

               if (this.TargetTempDiffersToOriginal)
               {
                  builder.AppendLine(Resources.TempTargetFileModified);
               }

               if (this.SourceSelected.HasValue
                   && this.SourceSelected.Value)
               {
                  builder.Append(
                     this.SourceTempDiffersToOriginal
                        ? Resources.ModifiedSourceFileWillBeTaken
                        : Resources.SourceFileWillBeTaken);
               }
               else
               {
                  // When the source is not selected, an edited target copy still counts as a
                  // change that will be taken.
                  builder.Append(
                     this.TargetTempDiffersToOriginal
                        ? Resources.ModifiedProjectFileWillBeTaken
                        : Resources.NoChangesWillBeDone);
               }

               break;
            }

            // Add carries no lock text, since IsSelectionEnabled is always true for it.
            case MergeAction.Add:
            {
               builder.AppendLine(string.Format(Resources.FileAdded, this.Name));
               if (this.SourceTempDiffersToOriginal)
               {
                  builder.AppendLine(Resources.TempSourceFileModified);
               }

               if (this.SourceSelected.HasValue
                   && this.SourceSelected.Value)
               {
                  builder.Append(
                     this.SourceTempDiffersToOriginal
                        ? Resources.ModifiedSourceFileWillBeAdded
                        : Resources.SourceFileWillBeAdded);
               }
               else
               {
                  builder.Append(Resources.NoChangesWillBeDone);
               }

               break;
            }

            case MergeAction.Delete:
            {
               builder.AppendLine(string.Format(Resources.FileDeleted, this.Name));
               if (!this.IsSelectionEnabled && this.TargetFile != null)
               {
                  if (!this.SourceSelected.HasValue
                      || !this.SourceSelected.Value)
                  {
                     builder.AppendLine(this.TargetFile.LockedDescription);
                  }
               }

               // A Delete node that is not selected keeps the project file, so no change is
               // reported.
               if (this.SourceSelected.HasValue
                   && this.SourceSelected.Value)
               {
                  builder.Append(Resources.ProjectFileWillBeDeleted);
               }
               else
               {
                  builder.Append(Resources.NoChangesWillBeDone);
               }

               break;
            }
         }

         return builder.ToString();
      }

      private string GetSourceTempFilePath()
      {
         if (this.SourceFile != null)
         {
            // Both copies of a node sit side by side under the parent's TempPath. For example,
            // Name "a.txt" maps to TempPath\Source-a.txt and TempPath\Target-a.txt. A node without
            // a parent would fail here.
            return Path.Combine(this.ParentDirectoryNode.TempPath, $"Source-{this.Name}");
         }

         // The empty string means there is no source; callers check for it with IsNullOrEmpty.
         return string.Empty;
      }

      private string GetTargetTempFilePath()
      {
         if (this.TargetFile != null)
         {
            return Path.Combine(this.ParentDirectoryNode.TempPath, $"Target-{this.Name}");
         }

         return string.Empty;
      }

      private void OnSourceTempFileChanged(object sender, FileSystemEventArgs e)
      {
         try
         {
            // Runs on the watcher's event thread, so PropertyChanged can be raised off the thread
            // that created the node. Several Changed events for one save simply repeat the
            // comparison.
            this.UpdateSourceTempDiffersToOriginal(CheckForDifferences(this.SourceFile, this.GetSourceTempFilePath()));
         }
         catch (IOException)
         {
            // The copy is held or gone; a later change event compares it again.
         }
      }

      private void OnTargetTempFileChanged(object sender, FileSystemEventArgs e)
      {
         try
         {
            this.UpdateTargetTempDiffersToOriginal(CheckForDifferences(this.TargetFile, this.GetTargetTempFilePath()));
         }
         catch (IOException)
         {
            // The copy is held or gone; a later change event compares it again.
         }
      }

      private void Dispose(bool disposing)
      {
         if (this.disposed)
         {
            return;
         }

         // Does the same work for both values of disposing; the temp files themselves are not
         // deleted.
         DisposeFileSystemWatcher(this.sourceTempFileWatcher, this.OnSourceTempFileChanged);
         DisposeFileSystemWatcher(this.targetTempFileWatcher, this.OnTargetTempFileChanged);

         this.disposed = true;
      }

      [NotifyPropertyChangedInvocator]
      private void OnPropertyChanged(string propertyName)
      {
         // Without subscribers, nothing is raised.
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
   }
}
