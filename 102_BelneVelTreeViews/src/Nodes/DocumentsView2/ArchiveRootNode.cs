/*
 * Roots a tree of archive folders over one list of external files; its Object, name and image come
 * from the list's Context object and not from an archive folder. While the node is attached to a
 * tag it listens to property changes on that object and to list changes on the files, and it
 * mirrors those changes in the tree unless LandaliaTreeBaseViewProvider.RefreshSuspended is set.
 * SearchParentNode walks, and creates where needed, the folder nodes along a backslash-separated
 * path, and files dropped on the root go under DocumentsViewRootNode.DefaultArchiveSubPath.
 */
namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;

  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStoreUI.StructureProvider;
  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices.Commands;
  
  using BelneVel.TreeViews.StructureProviders;

  internal class ArchiveRootNode : ArchiveFolderNode
  {
    /// <summary>
    /// Uses the base constructor that takes the archive folder from ArchiveObject.
    /// </summary>
    internal ArchiveRootNode(IDomainObjectList<IExternalFile> externalFiles, NodeObject parentNode)
        : base(externalFiles, parentNode)
    {
    }

    public override object Object
    {
      get
      {
        return this.ExternalFiles.Context;
      }
    }

    public override string DisplayName
    {
      get
      {
        return Syritia.ObjectStore.DefaultNameAttribute.GetValue(this.Object);
      }

      set
      {
        Syritia.ObjectStore.DefaultNameAttribute.SetValue(this.Object, value);
      }
    }

    public override object Image
    {
      get
      {
        return Syritia.ObjectStore.DefaultImageAttribute.GetValue(this.Object);
      }
    }

    public override string ImageName
    {
      get
      {
        return Syritia.ObjectStore.DefaultImageAttribute.GetName(this.Object);
      }
    }

    public override bool CanDelete()
    {
      return false;
    }

    public override void Add(IDataObject dataObject, int index)
    {
      var docProvider = this.Provider as DocumentViewProvider;

      if (docProvider != null)
      {
        // Dropped files go under the default archive sub path, not directly into the root folder.
        docProvider.AddExternalFiles(dataObject, this.Object, DocumentsViewRootNode.DefaultArchiveSubPath, this.GetExistingNames());
      }
    }

    /// <summary>
    /// Follows restPath folder by folder from node and returns the last folder reached, creating a
    /// folder with AddNewFolder for each segment that is missing; it returns null only if the
    /// current node becomes null.
    /// </summary>
    internal static ArchiveFolderNode SearchParentNode(ArchiveFolderNode node, string restPath)
    {
      var nodeNames = restPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

      var currentNode = node;

      // A path ending in a backslash is all folders, while otherwise the last segment is treated
      // as a file and skipped. Example: "KRC\R1\" gives 2 segments, so i runs from 0 to 1 and both
      // are walked, while "KRC\R1\a.src" gives 3 segments and the same two folders are walked.
      for (int i = 0; i <= nodeNames.Length - (restPath.EndsWith(@"\") ? 1 : 2); i++)
      {
        if (currentNode == null)
        {
          return null;
        }

        var found = false;

        // Expanding builds the child nodes, so that existing folders are found before a new one is
        // created.
        currentNode.Expand();

        foreach (object childTreeNode in currentNode.Children)
        {
          var folderChildTreeNode = childTreeNode as ArchiveFolderNode;

          if (folderChildTreeNode != null && String.Compare(folderChildTreeNode.ArchiveObject.Name, nodeNames[i], StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            currentNode = folderChildTreeNode;
            found = true;
            break;
          }
        }

        if (!found)
        {
          currentNode = currentNode.AddNewFolder(nodeNames[i]);
        }
      }

      return currentNode;
    }

    protected override IEnumerable<string> GetExistingNames()
    {
      // The default sub path, with the colon removed, is resolved to its folder node, creating it
      // if missing, and the display names of that node's children are returned.
      IList<NodeObject> set = (IList<NodeObject>)SearchParentNode(this, DocumentsViewRootNode.DefaultArchiveSubPath.Replace(":", string.Empty)).Children;

      return set.Select(child => child.DisplayName);
    }

    protected override void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only DisplayName changes on the context object are passed on as this node's own property
      // change.
      if ("DisplayName".Equals(e.PropertyName))
      {
        this.OnPropertyChanged(this, e);
      }
    }

    protected override void OnAssignedToTag()
    {
      base.OnAssignedToTag();
      ((INotifyPropertyChanged)this.Object).PropertyChanged += this.OnObjectPropertyChanged;

      if (this.ExternalFiles != null)
      {
        this.ExternalFiles.ListChanged += this.OnExternalFilesListChanged;
      }
    }

    protected override void OnUnassignedFromTag()
    {
      base.OnUnassignedFromTag();
      ((INotifyPropertyChanged)this.Object).PropertyChanged -= this.OnObjectPropertyChanged;

      if (this.ExternalFiles != null)
      {
        this.ExternalFiles.ListChanged -= this.OnExternalFilesListChanged;
      }
    }

    /// <summary>
    /// Recurses through the subfolders and removes a file node whose file is null, no longer in
    /// ExternalFiles, or whose folder path no longer matches this folder, comparing without case.
    /// After one removal it stops looking in that folder, which also avoids changing Children while
    /// the loop is still running over it.
    /// </summary>
    private void RemoveExternalFile(ArchiveFolderNode parentFolderNode)
    {
      foreach (var childNode in parentFolderNode.Children)
      {
        if (childNode is ArchiveFolderNode)
        {
          this.RemoveExternalFile(childNode as ArchiveFolderNode);
          continue;
        }

        var childFileNode = childNode as ArchiveFileNode;

        if (childFileNode != null)
        {
          var externalFile = childFileNode.Object as IExternalFile;

          if (externalFile == null || !this.ExternalFiles.Contains(externalFile) || !parentFolderNode.ArchiveObject.FullName.ToLowerInvariant().Equals(Path.GetDirectoryName(externalFile.ArchiveFolderPath.ToLowerInvariant())))
          {
           parentFolderNode.RemoveChild(childFileNode); 
            return;
          }
        }
      }
    }

    private void AddExternalFile(IExternalFile externalFile)
    {
      var devicesArchiveFolder = ExternalFilesUtilities.GetExternalFilesRepository(this.Provider.ObjectStore, (IDomainObject)this.Object);

      // The repository's full path is removed from the file's archive path to get the path
      // relative to this root, which SearchParentNode then walks.
      string armarxRSubPath = devicesArchiveFolder.FullName;
      string externalFileFolderSubpath = externalFile.ArchiveFolderPath.Replace(armarxRSubPath, string.Empty);

      var parentNode = SearchParentNode(this, externalFileFolderSubpath);
      // If no folder node can be resolved, the file is added to the root.
      if (parentNode == null)
      {
        parentNode = this;
      }

      parentNode.AddChild(externalFile);
    }

    private void OnExternalFilesListChanged(object sender, ListChangedEventArgs e)
    {
      // Events that arrive while another operation has suspended refresh are ignored; that
      // operation updates the tree itself.
      if (LandaliaTreeBaseViewProvider.RefreshSuspended)
      {
        return;
      }

      switch (e.ListChangedType)
      {
        case ListChangedType.ItemDeleted:
          this.RemoveExternalFile(this);
          break;

        case ListChangedType.ItemChanged:
          // A file that moved to another folder is added at its new place, stale nodes are then
          // removed, and the moved file is selected.
          if (e.PropertyDescriptor.DisplayName == "ArchiveFolderPath")
          {
            this.AddExternalFile(this.ExternalFiles[e.NewIndex]);
            this.RemoveExternalFile(this);
            this.Provider.UIFramework.SelectedObject = new Syritia.UIFramework.SelectionObject(this.ExternalFiles[e.NewIndex]);
          }

          break;

        case ListChangedType.ItemAdded:
          // Added files are not handled here; callers such as AddExternalFile add them through
          // AddChild instead.
          break;

        default:
          this.RefreshNode();
          break;
      }
    }
  }
}
