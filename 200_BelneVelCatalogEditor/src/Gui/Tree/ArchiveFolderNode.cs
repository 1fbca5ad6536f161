/*
 * Represents an archive folder whose children are built afresh from the archive on every read of
 * the child list. Subfolders and files are wrapped in description objects that carry this folder
 * as parent. The structure provider turns these into folder and file nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

using IDataObject = System.Windows.Forms.IDataObject;
using Resources = BelneVel.CatalogEditor.Properties.Resources;


namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  /// Lets the provider create a nested folder node whose Parent is the containing folder.
  /// </summary>
  class ArchiveFolderDescription
  {
    public IArchiveFolder ArchiveFolder { get; set;}

    public IArchiveFolder Parent { get; set; }
  }
  class ArchiveFolderNode : NodeObject
  {
    #region fields
    private readonly IArchiveFolder archive;
    private readonly IArchiveFolder parent;
    #endregion


    public ArchiveFolderNode(IStructureProvider provider, IArchiveFolder archive, IArchiveFolder parent)
      : base(provider)
    {
      this.archive = archive;
      this.parent = parent;
    }

    protected override void OnAssignedToTag()
    {
    }

    protected override void OnUnassignedFromTag()
    {
    }

    public override object Object
    {
      get
      {
        return archive;
      }
    }

    public override object Parent
    {
      get
      {
        return parent;
      }
    }

    public override string DisplayName
    {
      get
      {
        return archive.Name;
      }
    }

    public override object Image
    {
      get
      {
        return DefaultImageAttribute.GetValue(this.Object);
      }
    }

    protected override IList InnerList
    {
      get
      {
        var desc = new List<object>();
        // Subfolders are listed before files, each using the pattern "*". A folder with two
        // subfolders and three files yields five entries, with the two folder descriptions first.
        foreach (var folder in archive.GetFolders("*"))
        {
          desc.Add(new ArchiveFolderDescription{ ArchiveFolder = folder,Parent = archive});
        }
        foreach (var file in archive.GetFiles("*"))
        {
          desc.Add(new ArchiveFileDescription { ArchiveFile = file, Parent = archive });
        }
        // Every access re-reads the archive and creates new description objects, so the list
        // reflects the current contents.
        return desc;
      }
    }
    
  }

}
