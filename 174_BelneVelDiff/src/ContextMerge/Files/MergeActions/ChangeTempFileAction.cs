namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System.Diagnostics.CodeAnalysis;
   using System.IO;

   using BelneVel.CoreUtil.IO;
   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for changing content of an existing file in receiver environment.
   /// File to be changed was edited in merge environment - that's why we are using a temporary
   /// file when writing to it.
   /// </summary>
   internal class ChangeTempFileAction : IMergeAction
   {
      private readonly FileMergeNode fileNode;

      private readonly Comparer.IFileComparer fileComparer;

      private readonly string tempFilePath;

      /// <inheritdoc />
      public ChangeTempFileAction(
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
         // The edited temp copy is written into the receiver file, not the archive file.
         using (var tempFile = new FileInfo(this.tempFilePath).OpenRead())
         {
            using (var outStream = this.fileNode.TargetFile.OpenWrite())
            {
               StreamCopy.CopyStream(tempFile, outStream);
            }
         }

         // Recompute and delete both temp copies. The written file is compared with the unedited
         // source file, so the node may still show Change.
         this.fileNode.UpdateMergeAction(this.fileComparer);
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Change file " + this.fileNode.TargetFile.FullName + " to temp file " + this.tempFilePath;
      }
   }
}
