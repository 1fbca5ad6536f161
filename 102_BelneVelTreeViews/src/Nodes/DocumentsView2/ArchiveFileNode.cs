/*
 * Represents one file inside an archive in the documents tree and pairs it with the external-file
 * domain object that records how the file was added. One constructor finds the matching external
 * file by comparing the stored folder path against the node's chain of ancestors. The other uses
 * the file it is given, or creates a manually added entry through the add-external-file command
 * when given null. Font, colour, icon and tooltip all come from that external file's manifest,
 * extension and change history. A rename updates its path, display name and manifest in a
 * transaction, and its DisplayName changes are mirrored back onto the node while the node is
 * assigned to a tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    internal class ArchiveFileNode : ArchiveObjectNode
    {
        /// <summary>
        /// Shared by every file node: the first default font passed in is cached, and later calls
        /// with a different default font still get that first one.
        /// </summary>
        private static Font automaticFont;
        private static Font savedExternalFont;
        private readonly IExternalFile externalFile;

        internal ArchiveFileNode( IDomainObjectList<IExternalFile> externalFiles,
                                  ArchiveFolderNode parentNode,
                                  IArchiveObject archiveFile )
            : base( externalFiles, parentNode, archiveFile )
        {
            // Yields null when no entry in the list matches this node's position in the tree.
            this.externalFile = ArchiveFileNode.FindCorrespondingExternalFile( externalFiles, this );
        }

        internal ArchiveFileNode( IDomainObjectList<IExternalFile> externalFiles,
                                  ArchiveFolderNode parentNode,
                                  IArchiveObject archiveFile,
                                  IExternalFile externalFile )
            : base( externalFiles, parentNode, archiveFile )
        {
            // A null argument makes this constructor register a new external file with addition
            // type Manual, via the command in CreateExternalFile.
            this.externalFile = externalFile ?? this.CreateExternalFile();
        }

        public ISyritiaCommandManager CommandManager
        {
            get { return TheApplication.GetEssentialService<ISyritiaCommandManager>(); }
        }

        public override object Image
        {
            get { return GetImage( this.externalFile ); }
        }

        public override string ImageName 
        { 
            get { return GetImageName( this.externalFile ); } 
        }

        public override object Object
        {
            get { return this.externalFile; }
        }

        public override string ToolTipText
        {
            get { return GetToolTip(); }
        }

        /// <summary>
        /// Builds text such as "name (V1.2.0) timestamp", with the version normalised and cut to
        /// three components. Change types other than Add and Edit give an empty string.
        /// </summary>
        public static string HistoryToolTip( ChangeHistoryEntry changeHistoryEntry )
        {
            string version = string.Format( "{0} (V{1}) {2}",
                                            changeHistoryEntry.Name,
                                            changeHistoryEntry.Version.NormalizeVersion().ToString(3),
                                            changeHistoryEntry.Timestamp.ToString( CultureInfo.CurrentUICulture ) );
            if( changeHistoryEntry.ChangeType == ChangeType.Add )
                return string.Format( Resources.FileAdded, version );

            if( changeHistoryEntry.ChangeType == ChangeType.Edit )
                return string.Format( Resources.FileEdited, version );

            return string.Empty;
        }

        public override void Add( IDataObject dataObject, int index )
        {
        }

        public override bool CanAdd( IDataObject dataObject, int index )
        {
            return false;
        }

        public override bool CanCopy()
        {
            return false;
        }

        public override bool CanMove( IDataObject dataObject, int index )
        {
            return false;
        }

        public override void Copy()
        {
        }

        /// <summary>
        /// Automatic and SavedExternal files use their cached fonts; every other addition type
        /// falls back to the base node's font.
        /// </summary>
        public override Font GetFont( Font defaultFont )
        {
            switch( this.externalFile.Manifest.AdditionType )
            {
                case ExternalFileAdditionType.Automatic:
                    return GetAutomaticFont( defaultFont );

                case ExternalFileAdditionType.SavedExternal:
                    return GetSavedExternalFont( defaultFont );

                default:
                    return base.GetFont( defaultFont );
            }
        }

        public override Color GetTextColor( Color defaultColor )
        {
            switch( this.externalFile.Manifest.AdditionType )
            {
                case ExternalFileAdditionType.Manual:
                    return Color.Blue;
                
                case ExternalFileAdditionType.Automatic:
                    return Color.DarkGray;

                default:
                    return base.GetTextColor( defaultColor );
            }
        }

        public override void Move( IDataObject dataObject, int index )
        {
        }

        /// <summary>
        /// After the archive object is renamed, the external file's folder path, display name and
        /// manifest action parameter are rewritten to match the new name and tree position.
        /// </summary>
        protected override void OnAfterRename( string oldName )
        {
            base.OnAfterRename( oldName );
            // The flag returned here is passed to both CommitTransaction and RollbackTransaction,
            // so either outcome uses the same transaction state.
            bool calledNested = Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf( "RenameFolder" );
            try
            {
                this.externalFile.ArchiveFolderPath = ArchiveObject.FullName;
                this.externalFile.DisplayName = ArchiveObject.Name;
                // A clone of the manifest is edited and then assigned back through the Manifest
                // setter, which leaves the manifest object held before untouched.
                var manifest = ( ExternalFileManifest )externalFile.Manifest.Clone();
                manifest.ActionParameter = ArchiveObjectNode.GetArchiveSubPath( this );
                this.externalFile.Manifest = manifest;
                Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction( calledNested );
            }
            catch( Exception exception )
            {
                // The exception is logged and not rethrown, so the parent refresh below still runs
                // after a failed update.
                Provider.ObjectStore.CurrentTransactionDomain.RollbackTransaction( calledNested );
                DebugLogger.WriteError( exception );
            }

            // The parent folder is refreshed whether the transaction committed or rolled back.
            ArchiveFolderNode parent = ParentNode as ArchiveFolderNode;
            if( parent != null )
                parent.RefreshNode();
        }

        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            // This subscription is undone in OnUnassignedFromTag, so the handler only runs while
            // the node is attached to a tag.
            this.externalFile.PropertyChanged += this.OnExternalFilePropertyChanged;
        }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            this.externalFile.PropertyChanged -= this.OnExternalFilePropertyChanged;
        }

        /// <summary>
        /// Splits each entry's ArchiveFolderPath on backslashes and compares the segments from last
        /// to second against the node names, walking upward. For "A:\Folder\File.src", "File.src"
        /// must match the start node and "Folder" its parent, while "A:" is never compared. The
        /// comparison ignores case, and the first matching entry wins.
        /// </summary>
        private static IExternalFile FindCorrespondingExternalFile( System.Collections.Generic.IEnumerable<IExternalFile> externalFiles,
                                                                    ArchiveObjectNode parentNode )
        {
            foreach( IExternalFile entry in externalFiles )
            {
                string[] parts = entry.ArchiveFolderPath.Split( '\\' );
                ArchiveObjectNode treeNode = parentNode;
                bool found = true;
                // Index 0 is excluded, so a path with no backslash skips the loop and its entry
                // counts as a match.
                for( int index = parts.Length - 1; index >= 1; --index )
                {
                    if( treeNode == null || treeNode.ArchiveObject == null )
                    {
                        found = false;
                        break;
                    }

                    if( string.Compare( parts[index], treeNode.ArchiveObject.Name, StringComparison.InvariantCultureIgnoreCase ) != 0 )
                    {
                        found = false;
                        break;
                    }

                    // An ancestor that is not an ArchiveFolderNode becomes null here, which fails
                    // the match on the next segment.
                    treeNode = treeNode.ParentNode as ArchiveFolderNode;
                }

                if( found )
                    return entry;
            }

            return null;
        }

        /// <summary>
        /// The cache is filled only once, on the first call.
        /// </summary>
        private static Font GetAutomaticFont( Font defaultFont )
        {
            if( automaticFont == null )
                automaticFont = defaultFont;

            return automaticFont;
        }

        /// <summary>
        /// Returns the lower-cased extension of the archive path, which is used as the icon key. A
        /// null file, or an exception from Path.GetExtension, gives ".unknownfile". A path without
        /// an extension gives an empty string.
        /// </summary>
        private static string GetImageName( IExternalFile hintFile )
        {
            try
            {
                if( hintFile != null )
                {
                    string extension = Path.GetExtension( hintFile.ArchiveFolderPath );
                    if( extension != null )
                        return extension.ToLowerInvariant();
                }
            }
            catch
            {
                return ".unknownfile";
            }
            return ".unknownfile";
        }

        private static Font GetSavedExternalFont( Font defaultFont )
        {
            if( savedExternalFont == null )
                savedExternalFont = defaultFont;

            return savedExternalFont;
        }

        /// <summary>
        /// Gets the add-external-file command from the object store's command provider. It runs the
        /// command with a fresh manual manifest for this node's archive sub-path and returns the
        /// file the command created.
        /// </summary>
        private IExternalFile CreateExternalFile()
        {
            IAddExternalFileCommand command = this.Provider.ObjectStore
                                                  .GetService<ICommandProvider>()
                                                  .GetCommand<IAddExternalFileCommand>( this.Provider.ObjectStore );
            string archiveSubPath = GetArchiveSubPath( this );

            command.Execute( this.ExternalFiles.Context, this.CreateManifest( archiveSubPath ), this.ArchiveObject as IArchiveFile, archiveSubPath );
            return command.CreatedFile;
        }

        /// <summary>
        /// The element type is worked out from the sub-path and the file name. The manifest uses
        /// Copy as the first action, Unknown for the other two, and Manual as the addition type.
        /// </summary>
        private ExternalFileManifest CreateManifest( string archiveSubPath )
        {
            string krcPath = archiveSubPath;
            KrcElementType type = KrcTargetHelper.GetElementType( krcPath, this.ArchiveObject.Name );
            return KrcTargetHelper.GetElementManifest( type,
                                                       krcPath,
                                                       Action.Copy,
                                                       Action.Unknown,
                                                       Action.Unknown,
                                                       ExternalFileAdditionType.Manual );
        }

        /// <summary>
        /// Looks up a 16x16 icon for the extension and uses the ".unknownfile" icon when none
        /// exists, including for an empty extension.
        /// </summary>
        private object GetImage( IExternalFile hintFile )
        {
            string ext = ArchiveFileNode.GetImageName( hintFile );

            return ResourceService.GetIcon( ext, 16, 16, false ) ??
                   ResourceService.GetIcon( ".unknownfile", 16, 16, false );
        }

        /// <summary>
        /// The first change-history entry, when there is one, takes priority over the addition-type
        /// text.
        /// </summary>
        private string GetToolTip()
        {
            ChangeHistoryEntry history = ChangeHistoryAccessor.GetChangeHistoryEntries( externalFile ).FirstOrDefault();
            if( history != null )
                return ArchiveFileNode.HistoryToolTip( history );

            if( this.externalFile == null || this.externalFile.Manifest == null )
                return base.ToolTipText;

            string type = string.Empty;
            ExternalFileAdditionType additionType = this.externalFile.Manifest.AdditionType;
            // The flags are tested in order Manual, Automatic, SavedExternal, so Manual wins when
            // several are set.
            if( ( additionType & ExternalFileAdditionType.Manual ) == ExternalFileAdditionType.Manual )
                type = Resources.FileAdditionTypeManual;
            else if( ( additionType & ExternalFileAdditionType.Automatic ) != 0 )
                type = Resources.FileAdditionTypeAutomatic;
            else if( ( additionType & ExternalFileAdditionType.SavedExternal ) == ExternalFileAdditionType.SavedExternal )
                type = Resources.FileAdditionTypeSavedExternal;

            // Gives text such as "file.src - <type text>."; when no flag matched, the base tooltip
            // is used instead.
            if( !string.IsNullOrEmpty( type ) )
                return string.Format( "{0} - {1}.", DisplayName, type );

            return base.ToolTipText;
        }

        /// <summary>
        /// Setting this.DisplayName goes through SetArchiveObjectName, and reading it returns the
        /// archive object's name. If that rename is refused or changes nothing, the names still
        /// differ afterwards, and the external file's name is reset to the archive name.
        /// </summary>
        private void OnExternalFilePropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if( e.PropertyName == "DisplayName" )
            {
                if( this.DisplayName != this.externalFile.DisplayName )
                {
                    this.DisplayName = this.externalFile.DisplayName;
                    if( this.DisplayName != this.externalFile.DisplayName )
                        this.externalFile.DisplayName = this.DisplayName;

                    // Node listeners are notified only when the names differed on entry.
                    base.OnPropertyChanged( this, e );
                }
            }
        }
    }
}
