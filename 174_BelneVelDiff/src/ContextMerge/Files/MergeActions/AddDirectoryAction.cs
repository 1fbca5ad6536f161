/*
 * Merge action that creates a directory in the parent node's target directory, named after the
 * node's source directory. It then hands the new directory to the node, which recalculates its own
 * merge action.
 */
namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System.Diagnostics.CodeAnalysis;

   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for adding a directory.
   /// </summary>
   internal class AddDirectoryAction : IMergeAction
   {
      private readonly DirectoryMergeNode directoryNode;

      /// <inheritdoc />
      public AddDirectoryAction(DirectoryMergeNode directoryNode)
      {
         this.directoryNode = directoryNode;
      }

      /// <inheritdoc />
      public bool IsActiveChange => true;

      /// <inheritdoc />
      public void Execute()
      {
         // Needs a parent node whose TargetDirectory already exists, so the parent's own add must
         // have run before this one.
         var newTargetDir = this.directoryNode.ParentDirectoryNode.TargetDirectory.CreateDirectory(this.directoryNode.SourceDirectory.Name);

         this.directoryNode.UpdateMergeAction(newTargetDir);
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Add directory " + this.directoryNode.SourceDirectory.FullName;
      }
   }
}
