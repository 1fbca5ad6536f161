/*
 * Base tree node for archive objects, holding the external-file list and the archive object it
 * shows. Reading DisplayName returns the archive object's name, and writing it runs a checked
 * rename. Case-only changes are ignored, and invalid characters or a sibling with the same name
 * log an error and reselect the object. Files go through the file-handling service when one
 * exists; otherwise the archive object is renamed between BeginUpdate and EndUpdate, marking the
 * solution dirty. GetArchiveSubPath builds a drive-style path by walking parents up to the archive
 * root.
 */
using System;
using System.ComponentModel;
using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    internal class ArchiveObjectNode : LandaliaTreeBaseNode
    {
        /// <summary>
        /// Cleared in Clean; its Context is handed to the base node by both constructors.
        /// </summary>
        protected internal IDomainObjectList<IExternalFile> ExternalFiles;
        private IArchiveObject archiveObject;
        private IFileHandlingServices renameHandler;

        protected ArchiveObjectNode( IDomainObjectList<IExternalFile> externalFiles,
                                     NodeObject parentNode,
                                     IArchiveObject archiveFile )
            : base( externalFiles.Context, parentNode )
        {
            this.ExternalFiles = externalFiles;
            this.archiveObject = archiveFile;
        }

        /// <summary>
        /// Without an explicit archive object, the node shows the external-files repository taken
        /// from the object store.
        /// </summary>
        protected ArchiveObjectNode( IDomainObjectList<IExternalFile> externalFiles,
                                     NodeObject parentNode )
            : base( externalFiles.Context, parentNode )
        {
            this.ExternalFiles = externalFiles;
            this.archiveObject = ExternalFilesUtilities.GetExternalFilesRepository( this.Provider.ObjectStore,
                                                                                    externalFiles.Context );
        }

        public override string DisplayName
        {
            get
            {
                return this.ArchiveObject.Name;
            }

            set
            {
                this.SetArchiveObjectName( value );
            }
        }

        public override string EditableDisplayName
        {
            get
            {
                return this.DisplayName;
            }
        }

        public override object Object
        {
            get { return this.archiveObject; }
        }

        internal IArchiveObject ArchiveObject
        {
            get { return this.archiveObject; }
        }

        /// <summary>
        /// Looked up on first use and cached. A null result is not cached, so the lookup is retried
        /// on the next access.
        /// </summary>
        private IFileHandlingServices RenameHandler
        {
            get
            {
                return this.renameHandler ?? ( this.renameHandler = this.Provider.GetService<IFileHandlingServices>( false ) );
            }
        }

        public override bool CanCopy()
        {
            return false;
        }

        public override bool CanCut()
        {
            return false;
        }

        public override void Copy()
        {
        }

        public override void Cut()
        {
        }

        /// <summary>
        /// Does nothing unless a "SolutionView" entry exists and holds a non-null control bar.
        /// </summary>
        internal static void ActivateSolutionViewControlBar( IUIFramework2 uif )
        {
            if( !uif.ControlBarFrameDictionary.ContainsKey( "SolutionView" ) )
                return;

            var controlBar = uif.ControlBarFrameDictionary[ "SolutionView" ];
            if( controlBar != null )
                controlBar.Activate();
        }

        /// <summary>
        /// References are dropped before the base cleanup runs.
        /// </summary>
        internal override void Clean()
        {
            this.ExternalFiles = null;
            this.archiveObject = null;
            base.Clean();
        }

        /// <summary>
        /// Walking up from "a.src" through folders "Program" and "R1" to a node "KRC" that sits
        /// under the root gives "KRC:\R1\Program\a.src". A start node that is the root itself, or a
        /// walk that never reaches an ArchiveRootNode, gives the fixed "KRC:\R1\" and discards any
        /// partial path.
        /// </summary>
        protected static string GetArchiveSubPath( ArchiveObjectNode startNode )
        {
            if( !( startNode is ArchiveRootNode ) )
            {
                string archiveSubPath = string.Empty;
                for( ArchiveObjectNode current = startNode; current != null; current = current.ParentNode as ArchiveObjectNode )
                {
                    if( current is ArchiveRootNode )
                        return archiveSubPath;

                    //If the current node is an archive file and the parent is archive, it means its the root file of the archive (check ArchiveRootNode)
                    string automationRootFileName = current.ArchiveObject.Name +
                                                    ( current.ParentNode is ArchiveRootNode ? ":\\" :
                                                        current is ArchiveFolderNode ? "\\" : string.Empty );
                    archiveSubPath = archiveSubPath.Insert( 0, automationRootFileName );
                }
            }
            return "KRC:\\R1\\";
        }

        protected virtual void OnAfterRename( string oldName )
        {
        }

        /// <summary>
        /// Refreshes without calling the base method; subclasses such as ArchiveFileNode call this
        /// first and then subscribe.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            this.RefreshNode();
        }

        protected virtual void OnBeforeRename( string newName )
        {
        }

        protected override void OnObjectPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
        }

        /// <summary>
        /// Passes the rejected name to OnAfterRename, so subclasses resync from the unchanged
        /// archive object. The object is then reselected in the activated solution view.
        /// </summary>
        private void EndWithError( string errorKey, string newName )
        {
            this.Provider.Logger.AddError( errorKey, new object[] { newName } );
            this.OnAfterRename( newName );
            ArchiveObjectNode.ActivateSolutionViewControlBar( this.Provider.UIFramework );
            this.Provider.UIFramework.SelectedObject = new SelectionObject( this.ArchiveObject );
        }

        private void SetArchiveObjectName( string newName )
        {
            // Names that differ only in case count as equal, so renaming "a.src" to "A.SRC" does
            // nothing.
            if( string.Compare( newName, this.ArchiveObject.Name, StringComparison.InvariantCultureIgnoreCase ) == 0 )
                return;

            if( newName.IndexOfAny( Path.GetInvalidPathChars() ) != -1
                || newName.IndexOfAny( Path.GetInvalidFileNameChars() ) != -1 )
            {
                this.EndWithError( "ErrorInavlidName", newName );
                return;
            }

            // Both folders and files in the same parent block the new name.
            if( this.ArchiveObject.Parent.FolderExists( newName ) || this.ArchiveObject.Parent.FileExists( newName ) )
            {
                this.EndWithError( "ErrorObjectWithSameName", newName );
                return;
            }

            // Files are renamed on disk through the handler only when RenameAllowed agrees. This
            // branch calls neither rename hook.
            var archiveFile = this.ArchiveObject as IArchiveFile;
            if( archiveFile != null && this.RenameHandler != null )
            {
                string fullName = Path.Combine( archiveFile.FolderName, newName );
                if( this.renameHandler.RenameAllowed( archiveFile.FullName, fullName, false ) )
                    this.renameHandler.Rename( archiveFile.FullName, fullName, RenameMode.FileSystemOnly );
            }
            else
            {
                // Folders, or files with no handler, are renamed directly, with the hooks around
                // the change and the old name passed to OnAfterRename.
                this.OnBeforeRename( newName );
                this.ArchiveObject.Archive.BeginUpdate();
                string oldName = this.ArchiveObject.Name;
                this.ArchiveObject.Name = newName;
                this.Provider.ObjectStore.Solution.IsDirty = true;
                this.ArchiveObject.Archive.EndUpdate();
                this.OnAfterRename( oldName );
            }
        }
    }
}
