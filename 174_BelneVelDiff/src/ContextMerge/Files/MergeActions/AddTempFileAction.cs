/*
 * Merge action that adds a file using the edited temporary copy of the source instead of the
 * original. It creates the target, copies the source into it through CopyTo, writes the temp
 * file's bytes over that content, then has the node recompute its action against the new target.
 */
namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System.Diagnostics.CodeAnalysis;
   using System.IO;

   using BelneVel.CoreUtil.IO;
   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for adding a changed temporary file to a file tree which did not contain
   /// a file of that name before.
   /// </summary>
   internal class AddTempFileAction : IMergeAction
   {
      private readonly FileMergeNode fileNode;

      private readonly Comparer.IFileComparer fileComparer;

      private readonly string tempFilePath;

      /// <inheritdoc />
      public AddTempFileAction(
         FileMergeNode fileNode,
         Comparer.IFileComparer fileComparer,
         string tempFilePath)
      {
         this.fileNode = fileNode;
         this.fileComparer = fileComparer;
         this.tempFilePath = tempFilePath;
      }

      /// <inheritdoc />
      public bool IsActiveChange => true;

      /// <inheritdoc />
      public void Execute()
      {
         var newTargetFile = this.fileNode.ParentDirectoryNode.TargetDirectory.CreateFile(this.fileNode.SourceFile.Name);
         // CopyTo runs even though its content is overwritten next. For archive wrappers it also
         // creates the target's external-file record, which a plain stream write would not.
         this.fileNode.SourceFile.CopyTo(newTargetFile);

         // The temp file is read straight from disk at tempFilePath, which is the path the node
         // hands out for editing.
         using (var tempFile = new FileInfo(this.tempFilePath).OpenRead())
         {
            using (var outStream = newTargetFile.OpenWrite())
            {
               StreamCopy.CopyStream(tempFile, outStream);
            }
         }

         // Runs after the temp content is written, so the comparison uses the edited bytes. The
         // node's own update also deletes its temp copies.
         this.fileNode.UpdateMergeAction(this.fileComparer, newTargetFile);
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Add temporary file " + this.tempFilePath;
      }
   }
}
