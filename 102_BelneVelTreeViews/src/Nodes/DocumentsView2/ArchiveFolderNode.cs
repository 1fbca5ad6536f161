/*
 * Shows one folder of a device's file archive as a tree node whose children are its subfolders
 * followed by its files. The node list is rebuilt from the archive folder in UpdateInnerList, and
 * foldersCount marks where folders end and files begin, so that AddNewFolder and RemoveChild can
 * keep that split when they edit the list directly. Deleting a folder asks the user first, then
 * removes the external files below it and the archive folder while the static
 * LandaliaTreeBaseViewProvider.RefreshSuspended flag is set. Renaming rewrites the archive paths
 * and manifests of the files below the folder in one transaction.
 */
namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;

  using Syritia.Archive;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using Syritia.ObjectStoreUI.StructureProvider;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.AFApplicationCore;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.TreeViews.StructureProviders;

  /// <summary>
  /// Folder node shared by plain folders and, through subclasses, by archive roots; the icon
  /// depends on whether the folder sits directly under an ArchiveRootNode.
  /// </summary>
  internal class ArchiveFolderNode : ArchiveObjectNode
  {
    /// <summary>
    /// Shared logger for the warning shown when a folder cannot be deleted because of a connected
    /// option.
    /// </summary>
    private static readonly MessageLogger MessageLog = new MessageLogger("General", "BelneVel.AtomsServices.Resources");

    /// <summary>
    /// Archive folder this node mirrors; it is set to null by Clean, so no member should be used
    /// after that.
    /// </summary>
    private IArchiveFolder archiveFolder;
    /// <summary>
    /// Number of leading entries in InnerList that are folder nodes; a new folder is inserted at
    /// this index so that folders stay ahead of files.
    /// </summary>
    private int foldersCount;

    /// <summary>
    /// Takes the folder from the base class's ArchiveObject; the cast yields null if that object is
    /// not an IArchiveFolder.
    /// </summary>
    internal ArchiveFolderNode(IDomainObjectList<IExternalFile> externalFiles, NodeObject parentNode)
      : base(externalFiles, parentNode)
    {
      this.archiveFolder = this.ArchiveObject as IArchiveFolder;
    }

    /// <summary>
    /// Used for child folder nodes, which receive their archive folder from the parent node.
    /// </summary>
    private ArchiveFolderNode(IDomainObjectList<IExternalFile> externalFiles, NodeObject parentNode, IArchiveFolder archiveFolder)
      : base(externalFiles, parentNode, archiveFolder)
    {
      this.archiveFolder = archiveFolder;
    }

    public override object Image
    {
      get
      {
        // The icon and its resource name come from the same folder type, so Image and ImageName
        // always choose the same entry.
        switch (this.GetFolderType())
        {
          case FolderTypes.KRCDrive:
            return Resources.KRCIcon;

          case FolderTypes.ConfigDrive:
            return Resources.ConfigDriveIcon;

          case FolderTypes.Drive:
            return Resources.driveIcon;

          case FolderTypes.ProconOS:
            return Resources.MPIcon;

          default:
            return Resources.TreeFolderIcon;
        }
      }
    }

    public override string ImageName
    {
      get
      {
        switch (this.GetFolderType())
        {
          case FolderTypes.KRCDrive:
            return "Resources.KRCIcon";

          case FolderTypes.ConfigDrive:
            return "Resources.ConfigDriveIcon";

          case FolderTypes.Drive:
            return "Resources.driveIcon";

          case FolderTypes.ProconOS:
            return "Resources.mpIcon";

          default:
            return "Resources.TreeFolderIcon";
        }
      }
    }

    /// <summary>
    /// While true, AddChild skips its rebuild, so a batch of files can be added without refreshing
    /// the node once per file.
    /// </summary>
    public bool SuspendAddChildRefresh { get; set; }

    public override void Add(IDataObject dataObject, int index)
    {
    }

    public override bool CanAdd(IDataObject dataObject, int index)
    {
      return false;
    }

    public override bool CanDelete()
    {
      return true;
    }

    public override bool CanMove(IDataObject dataObject, int index)
    {
      return false;
    }

    public override void Delete()
    {
      // Folders starts at 1 so that the count shown to the user includes the folder being deleted.
      int folders = 1, files = 0;

      CanRemoveExternalFileOrFolderResult canRemoveResult = RemoveExternalFileCommand.CanRemoveArchiveFolder(this.archiveFolder, this.ExternalFiles.Context as IDeviceController);

      // Deletion stops with a warning only when removal is refused because of a connected option;
      // the option name goes into the message.
      if (!canRemoveResult.CanRemove && canRemoveResult.IsWithOptionConnected)
      {
        MessageLog.AddWarning("CannotDeleteFolderIsWithOptionConnected", new object[] {this.archiveFolder.Name, canRemoveResult.OptionName});

        return;
      }

      // Get child archive files and folders count.
      GetArchiveFilesAndFoldersCount(this.archiveFolder, ref folders, ref files);

      if (System.Windows.Forms.MessageBox.Show(TheApplication.MainUIParent, 
        string.Format(CultureInfo.CurrentCulture, Resources.AskToDeleteFoldersAndFiles, folders, files), Application.ProductName, 
        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
      {
        return;
      }

      // While this flag is set, ArchiveRootNode ignores change events from the external-file list,
      // so the tree does not rebuild halfway through the deletion.
      LandaliaTreeBaseViewProvider.RefreshSuspended = true;
      this.ArchiveObject.Archive.BeginUpdate();

      // Child files are removed through the delete command before the folder itself, and all of it
      // happens between BeginUpdate and EndUpdate on the archive.
      this.DeleteAllChildFiles();
      this.ArchiveObject.Remove();

      this.ArchiveObject.Archive.EndUpdate();

      this.Provider.ObjectStore.Solution.IsDirty = true;

      LandaliaTreeBaseViewProvider.RefreshSuspended = false;

      // The parent's list is changed directly because refresh was suspended while the files were
      // removed; RemoveChild also keeps the parent's foldersCount right.
      var parentFolderNode = this.ParentNode as ArchiveFolderNode;

      if (parentFolderNode != null)
      {
        parentFolderNode.RemoveChild(this);
      }
    }

    public override IList<Type> GetFilterList(object parentObject)
    {
      return EditCommands.AddFilters.ExternalFiles;
    }

    public override void Move(IDataObject dataObject, int index)
    {
    }

    /// <summary>
    /// The file passed in is not inserted as a single node: the whole node is rebuilt from the
    /// archive, unless SuspendAddChildRefresh is set.
    /// </summary>
    internal void AddChild(IExternalFile externalFile)
    {
      if (!this.SuspendAddChildRefresh)
      {
        this.RefreshNode(true);
      }
    }

    internal void AddExternalFile(FileInfo externalFileInfo, bool suspend)
    {
      // The suspend flag applies only to this one call and is reset to false afterwards.
      this.SuspendAddChildRefresh = suspend;
      this.AddExternalFile(externalFileInfo);
      this.SuspendAddChildRefresh = false;
    }

    internal void AddExternalFile(FileInfo externalFileInfo)
    {
      // Does nothing unless the provider is a DocumentViewProvider, which places the file under
      // this folder's archive sub path and receives the current names.
      var docProvider = this.Provider as DocumentViewProvider;

      if (docProvider != null)
      {
        string folderSubpath = GetArchiveSubPath(this);

        docProvider.AddExternalFile(externalFileInfo, this.ExternalFiles.Context, folderSubpath, this.GetExistingNames());
      }
    }

    internal ArchiveFolderNode AddNewFolder(string name)
    {
      string newFolderName = name;

      if (string.IsNullOrEmpty(newFolderName))
      {
        // A folder name is generated only when no name is given; see GetNextFreeFolderName.
        newFolderName = GetNextFreeFolderName(this.archiveFolder, Resources.NewFolderName);
      }

      // The archive folder is created only if it does not exist yet, so an existing folder is
      // reused.
      IArchiveFolder newArchiveFolder = this.archiveFolder.GetFolder(newFolderName);

      if (!newArchiveFolder.Exists)
      {
        newArchiveFolder.Create();
      }

      // An existing child node with the same display name, ignoring case, is returned instead of
      // adding a second node.
      ArchiveFolderNode folderNode = this.GetFolderNode(name);

      if (folderNode == null)
      {
        folderNode = new ArchiveFolderNode(this.ExternalFiles, this, newArchiveFolder);

        // Clamped so that the insert index can never go past the end of the list, for example
        // after the list was cleared without foldersCount being reset.
        this.foldersCount = Math.Min(this.foldersCount, this.InnerList.Count);

        int index = this.foldersCount;

        this.InnerList.Insert(index, folderNode);

        // Raises ItemAdded with the real index, so bound views insert one row instead of reloading
        // the node.
        this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));

        this.foldersCount++;
      }

      return folderNode;
    }

    internal ArchiveFolderNode GetFolderNode(string name)
    {
      foreach (object childTreeNode in this.Children)
      {
        ArchiveFolderNode folderNode = childTreeNode as ArchiveFolderNode;

        // Matching ignores case, so "Docs" and "docs" name the same folder node.
        if (folderNode != null && String.Compare(folderNode.DisplayName, name, StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return folderNode;
        }
      }

      return null;
    }

    internal IEnumerable<string> GetNames()
    {
      return this.GetExistingNames();
    }

    internal void RemoveChild(ArchiveObjectNode node)
    {
      // A node that is not a child leaves the list and foldersCount unchanged.
      var index = this.Children.IndexOf(node);

      if (index == -1)
      {
        return;
      }

      this.Children.RemoveAt(index);
      this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

      // Only folder nodes lie in the leading folder section, so only they reduce foldersCount.
      if (node is ArchiveFolderNode)
      {
        this.foldersCount--;
      }
    }

    protected override void OnAfterRename(string oldName)
    {
      base.OnAfterRename(oldName);

      // Refresh is suspended while the child files' paths are rewritten, so that each change to
      // the external files does not rebuild the tree.
      LandaliaTreeBaseViewProvider.RefreshSuspended = true;

      // The flag returned here is passed back to CommitTransaction or RollbackTransaction.
      bool transactionStarted = this.Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("RenameFolder");

      try
      {
        UpdateChildrenManifests(this, oldName);
        this.Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
      }
      catch (Exception x)
      {
        // An error is logged and not rethrown, so the code after the catch always runs and resets
        // the refresh flag.
        this.Provider.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);

        BelneVel.CoreUtil.Logging.DebugLogger.WriteError(x);
      }

      LandaliaTreeBaseViewProvider.RefreshSuspended = false;

      var parentFolderNode = this.ParentNode as ArchiveFolderNode;

      if (parentFolderNode != null)
      {
        // The parent is refreshed so that it rebuilds its children, including this renamed folder,
        // from the archive.
        parentFolderNode.RefreshNode();
      }
    }

    protected override void UpdateInnerList()
    {
      this.InnerList.Clear();

      // Subfolders are sorted with a logical comparer, which presumably compares embedded numbers
      // by value so that "Folder 2" comes before "Folder 10".
      foreach (var folder in this.archiveFolder.Folders.OrderBy(f => f.Name, CoreUtil.Misc.StringLogicalComparer.Default))
      {
        this.InnerList.Add(new ArchiveFolderNode(this.ExternalFiles, this, folder));
      }

      // The folder section ends here, because only folder nodes have been added so far.
      this.foldersCount = this.Count;

      // Files are sorted by their name without the extension.
      foreach (var archiveFile in this.archiveFolder.Files.OrderBy(f => Path.GetFileNameWithoutExtension(f.Name), CoreUtil.Misc.StringLogicalComparer.Default))
      {
        var fileNode = new ArchiveFileNode(this.ExternalFiles, this, archiveFile);

        // A file node whose Object is null is built again with the four-argument constructor,
        // passing null.
        if (fileNode.Object == null)
        {
          fileNode = new ArchiveFileNode(this.ExternalFiles, this, archiveFile, null);
        }

        this.InnerList.Add(fileNode);
      }
    }

    internal override void Clean()
    {
      // The folder reference is cleared before the base class cleans up.
      this.archiveFolder = null;

      base.Clean();
    }

    /// <summary>
    /// Counts depth-first: each level adds its direct folders and files to the running totals, then
    /// recurses into every subfolder.
    /// </summary>
    private static void GetArchiveFilesAndFoldersCount(IArchiveFolder parentFolder, ref int folders, ref int files)
    {
      folders += parentFolder.Folders.Count;
      files += parentFolder.Files.Count;

      foreach (var folder in parentFolder.Folders)
      {
        GetArchiveFilesAndFoldersCount(folder, ref folders, ref files);
      }
    }

    /// <summary>
    /// Walks the child nodes, not the archive, so it finds files only in subtrees whose nodes have
    /// already been built; DeleteAllChildFiles calls ExpandAll first for this reason.
    /// </summary>
    private static IEnumerable<IExternalFile> GetChildrenFiles(NodeObject parentNode)
    {
      var result = new List<IExternalFile>(10);

      foreach (var child in parentNode.Children)
      {
        if (child is ArchiveFolderNode)
        {
          result.AddRange(GetChildrenFiles(child as ArchiveFolderNode));

          continue;
        }

        var childFileNode = child as ArchiveFileNode;

        if (childFileNode != null)
        {
          result.Add(childFileNode.Object as IExternalFile);
        }
      }

      return result;
    }

    /// <summary>
    /// Example: if the pattern P exists, the names tried are "P 1", "P 2" and so on, and the first
    /// one that is missing is returned; the loop ends only when a free name is found.
    /// </summary>
    private static string GetNextFreeFolderName(IArchiveFolder parentFolder, string namePattern)
    {
      if (!parentFolder.FolderExists(namePattern))
      {
        return namePattern;
      }

      var i = 1;

      while (true)
      {
        var nextFolderName = namePattern + " " + i.ToString(CultureInfo.CurrentCulture);

        if (!parentFolder.FolderExists(nextFolderName))
        {
          return nextFolderName;
        }

        i++;
      }
    }

    private static void UpdateChildrenManifests(ArchiveFolderNode folderNode, string oldName)
    {
      // Two forms of the path are computed: the sub path used inside manifest action parameters,
      // and the full archive folder path stored on each external file.
      string oldFolderSubpath = GetArchiveSubPath(folderNode.ParentNode as ArchiveFolderNode) + oldName + @"\";
      string newFolderSubpath = GetArchiveSubPath(folderNode);

      string oldFolderPath = folderNode.ArchiveObject.FolderName + @"\" + oldName;

      // Any file whose archive path is the old folder path, or lies below it, is selected. A
      // sibling whose name only starts with the old name does not match.
      var childrenToUpdate = folderNode.ExternalFiles.Where(file => file.ArchiveFolderPath.Equals(oldFolderPath, StringComparison.OrdinalIgnoreCase) || file.ArchiveFolderPath.StartsWith(oldFolderPath + @"\", StringComparison.OrdinalIgnoreCase));

      foreach (var child in childrenToUpdate)
      {
        // The manifest is cloned, edited and assigned back, so that the Manifest property is set
        // to a new object rather than changed in place.
        var manifest = (ExternalFileManifest)child.Manifest.Clone();

        manifest.ActionParameter = manifest.ActionParameter.Replace(oldFolderSubpath, newFolderSubpath);

        child.Manifest = manifest;

        // Example: with oldFolderPath "A\Old", a file at "A\Old\Sub" gets its "A\Old" part
        // replaced by the folder's current FullName, followed by "\Sub".
        child.ArchiveFolderPath = child.ArchiveFolderPath.Replace(oldFolderPath, folderNode.ArchiveObject.FullName);
      }
    }

    private void DeleteAllChildFiles()
    {
      // Expanding first makes every descendant node exist, so GetChildrenFiles can see all files.
      this.ExpandAll();

      IEnumerable<IExternalFile> children = GetChildrenFiles(this);

      var delCommand = new EditCommands.AtomsDeleteUICommand.AtomsDelete(this.Provider.ObjectStore, this.Provider.UIFramework, this.Provider.AtomsServices, this.Provider.Progress)
      {
        Objects = children.Cast<IObject>().ToArray()
      };

      // ClearTransactions is set only when there is at least one file to delete.
      this.ClearTransactions = delCommand.Objects.Length > 0;

      delCommand.Execute(this.Provider.ObjectStore.CurrentTransactionDomain);
    }

    enum FolderTypes
    {
      KRCDrive,
      ConfigDrive,
      ProconOS,
      Drive,
      Folder,
    }

    /// <summary>
    /// Only folders directly under an ArchiveRootNode get a special type; the names are compared
    /// ignoring case, and any other one-character name at that level counts as a drive.
    /// </summary>
    private FolderTypes GetFolderType()
    {
      if (string.Compare(this.ArchiveObject.Name, "krc", StringComparison.InvariantCultureIgnoreCase) == 0
        && this.ParentNode is ArchiveRootNode)
      {
        return FolderTypes.KRCDrive;
      }

      if (string.Compare(this.ArchiveObject.Name, "config", StringComparison.InvariantCultureIgnoreCase) == 0
        && this.ParentNode is ArchiveRootNode)
      {
        return FolderTypes.ConfigDrive;
      }

      if (string.Compare(this.ArchiveObject.Name, "proconos", StringComparison.InvariantCultureIgnoreCase) == 0
        && this.ParentNode is ArchiveRootNode)
      {
        return FolderTypes.ProconOS;
      }

      if (this.ParentNode is ArchiveRootNode && this.ArchiveObject.Name.Length == 1)
      {
        return FolderTypes.Drive;
      }

      return FolderTypes.Folder;
    }
  }
}
