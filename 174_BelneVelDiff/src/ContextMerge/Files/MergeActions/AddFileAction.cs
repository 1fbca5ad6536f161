/*
 * Merge action that creates a file named after the source in the parent node's target directory
 * and copies the source into it. It then gives the node the new target so that its merge action is
 * recomputed with the comparer.
 */
namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System.Diagnostics.CodeAnalysis;

   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for adding a file to receiver environment.
   /// </summary>
   internal class AddFileAction : IMergeAction
   {
      private readonly FileMergeNode fileNode;

      private readonly Comparer.IFileComparer comparer;

      /// <inheritdoc />
      public AddFileAction(FileMergeNode fileNode, Comparer.IFileComparer comparer)
      {
         this.fileNode = fileNode;
         this.comparer = comparer;
      }

      /// <inheritdoc />
      public bool IsActiveChange => true;

      /// <inheritdoc />
      public void Execute()
      {
         var newTargetFile = this.fileNode.ParentDirectoryNode.TargetDirectory.CreateFile(this.fileNode.SourceFile.Name);
         // The copy happens before UpdateMergeAction so the comparer sees the written content.
         // When both sides are archive wrappers, CopyTo also carries over the external-file
         // record.
         this.fileNode.SourceFile.CopyTo(newTargetFile);

         this.fileNode.UpdateMergeAction(this.comparer, newTargetFile);
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Add file " + this.fileNode.SourceFile.FullName;
      }
   }
}
