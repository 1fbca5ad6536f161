/*
 * Holds two merge actions. ChangeDirectoryAction only asks a directory node to recalculate its
 * action and is not an active change. ChangeFileAction copies the source file's content over the
 * existing target file and then has the file node recompute its action with the comparer.
 */
namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System.Diagnostics.CodeAnalysis;

   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for directories which changed before (e.g. one child was added/deleted).
   /// </summary>
   internal class ChangeDirectoryAction : IMergeAction
   {
      private readonly DirectoryMergeNode directoryNode;

      /// <inheritdoc />
      public ChangeDirectoryAction(DirectoryMergeNode directoryNode)
      {
         this.directoryNode = directoryNode;
      }

      /// <inheritdoc />
      public bool IsActiveChange => false;

      /// <inheritdoc />
      public void Execute()
      {
         // Touches no files; it only refreshes the node's computed action after changes to its
         // children.
         this.directoryNode.UpdateMergeAction();
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Recalculate merge action for directory " + this.directoryNode.TargetDirectory.FullName;
      }
   }

   /// <summary>
   /// Merge action for changing content of an existing file in receiver environment.
   /// </summary>
   internal class ChangeFileAction : IMergeAction
   {
      private readonly FileMergeNode fileNode;

      private readonly Comparer.IFileComparer fileComparer;

      /// <inheritdoc />
      public ChangeFileAction(FileMergeNode fileNode, Comparer.IFileComparer fileComparer)
      {
         this.fileNode = fileNode;
         this.fileComparer = fileComparer;
      }

      /// <inheritdoc />
      public bool IsActiveChange => true;

      /// <inheritdoc />
      public void Execute()
      {
         // Streams the source over the target through the IFile streams. Unlike AddFileAction, it
         // does not go through CopyTo, so no external-file record is copied.
         using (var archiveStream = this.fileNode.SourceFile.OpenRead())
         {
            using (var projectStream = this.fileNode.TargetFile.OpenWrite())
            {
               CoreUtil.IO.StreamCopy.CopyStream(archiveStream, projectStream);
            }
         }

         // With equal content afterwards, the comparer normally yields Forbidden. Either way the
         // node resets its selection on an action change and always deletes its temp copies.
         this.fileNode.UpdateMergeAction(this.fileComparer);
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Change file " + this.fileNode.TargetFile.FullName;
      }
   }
}
