using System;
using System.ComponentModel;

using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.TreeViews.EditCommands;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    /// <summary>
    /// adds new folders into the Archive Object Store
    /// </summary>
    class AddNewFolderCommand : EditBaseCommand
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNewFolderCommand"/> class
        /// </summary>
        /// <param name="site">The site to use for this command handler</param>
        /// <param name="commandName">The original command name</param>
        public AddNewFolderCommand(ISite site, String commandName)
            : base(site, commandName)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the command state for the current context of the archive browser
        /// </summary>
        /// <param name="context">command context</param>
        /// <param name="parameters">addition parameters</param>
        /// <returns>the command state</returns>
        public override CommandStates GetCommandState(Object context, params Object[] parameters)
        {
            return GetSelectedLandaliaTreeBaseNode() is ArchiveFolderNode ? CommandStates.Enabled : CommandStates.Nothing;
        }

        /// <summary>
        /// Adds new folder in the archive store
        /// </summary>
        /// <param name="context">command context</param>
        /// <param name="parameters">parameters</param>
        protected override void DoExecute(Object context, params object[] parameters)
        {
            ArchiveFolderNode folderNode = GetSelectedLandaliaTreeBaseNode() as ArchiveFolderNode;

            if (folderNode != null)
            {
                // Expanded first so the new child is visible for the label edit that follows.
                folderNode.Expand();

                UIFramework2.SelectedObject =
                    new SelectionObject(((folderNode.AddNewFolder(null)).ArchiveObject));

                // Starts in-place editing so the user can rename the new folder straight away.
                this.StructureViewControl.BeginLabelEdit();
            }
        }
        #endregion
    }
}
