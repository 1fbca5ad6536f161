/*
 * Merge action that removes the target file and then takes the file node out of its parent's
 * children list, through the dispatcher when one is supplied.
 */
namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
   using System;
   using System.Diagnostics.CodeAnalysis;

   using BelneVel.CoreUtil.Windows;
   using BelneVel.Diff.ContextMerge.Files.Nodes;

   /// <summary>
   /// Merge action for deleting files from receiver environment.
   /// </summary>
   internal class DeleteFileAction : IMergeAction
   {
      private readonly IDispatcher dispatcher;

      private readonly FileMergeNode fileNode;

      /// <inheritdoc />
      public DeleteFileAction(FileMergeNode fileNode, IDispatcher dispatcher)
      {
         this.fileNode = fileNode;
         this.dispatcher = dispatcher;
      }

      /// <inheritdoc />
      public bool IsActiveChange => true;

      /// <inheritdoc />
      public void Execute()
      {
         // The file is removed first, so a failing Remove leaves the node in the tree. The parent
         // node must be present, because both branches dereference it.
         this.fileNode.TargetFile.Remove();
         if (this.dispatcher != null)
         {
            this.dispatcher.Invoke(new Action(() => this.fileNode.ParentDirectoryNode.ChildrenList.Remove(this.fileNode)));
         }
         else
         {
            this.fileNode.ParentDirectoryNode.ChildrenList.Remove(this.fileNode);
         }
      }

      [ExcludeFromCodeCoverage]
      public override string ToString()
      {
         return "Delete file " + this.fileNode.TargetFile.FullName;
      }
   }
}
