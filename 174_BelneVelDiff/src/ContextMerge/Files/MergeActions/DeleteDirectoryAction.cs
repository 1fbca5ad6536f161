/*
 * Merge action that removes the target directory and then detaches the directory node from its
 * parent's children list.
 */
namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System;
   using System.Diagnostics.CodeAnalysis;

   using BelneVel.CoreUtil.Windows;
   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for deleting directories of receiver environment.
   /// </summary>
   internal class DeleteDirectoryAction : IMergeAction
   {
      private readonly DirectoryMergeNode directoryNode;

      private readonly IDispatcher dispatcher;

      /// <inheritdoc />
      public DeleteDirectoryAction(
         DirectoryMergeNode directoryNode,
         IDispatcher dispatcher)
      {
         this.directoryNode = directoryNode;
         this.dispatcher = dispatcher;
      }

      /// <inheritdoc />
      public bool IsActiveChange => true;

      /// <inheritdoc />
      public void Execute()
      {
         // The disk removal comes before the tree update, so the node is not detached if Remove
         // throws.
         this.directoryNode.TargetDirectory.Remove();

         // The root node has no parent, so only its directory is removed.
         if (this.directoryNode.ParentDirectoryNode != null)
         {
            // When a dispatcher is given, the list change runs through its Invoke; without one, it
            // runs on the calling thread.
            if (this.dispatcher != null)
            {
               this.dispatcher.Invoke(new Action(() => this.directoryNode.ParentDirectoryNode.ChildrenList.Remove(this.directoryNode)));
            }
            else
            {
               this.directoryNode.ParentDirectoryNode.ChildrenList.Remove(this.directoryNode);
            }
         }
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Delete directory " + this.directoryNode.TargetDirectory.FullName;
      }
   }
}
