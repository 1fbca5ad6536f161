/*
 * Represents an archive file as a leaf node whose label is the file name and whose icon comes from
 * the DefaultImageAttribute of the file object.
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
  /// Pairs a file with its containing folder, so the structure provider can build an
  /// ArchiveFileNode that knows its parent; folder nodes list these instead of bare files.
  /// </summary>
  class ArchiveFileDescription
  {
    public IArchiveFile ArchiveFile { get; set; }

    public IArchiveFolder Parent { get; set; }  
  }
  class ArchiveFileNode : NodeObject
  {
    #region fields
    private readonly IArchiveFile file;
    private readonly IArchiveFolder parent;
    #endregion

    public ArchiveFileNode(IStructureProvider provider, IArchiveFile file, IArchiveFolder parent)
      : base(provider)
    {
      this.file = file;
      this.parent = parent;
    }

    /// <summary>
    /// No change events are subscribed, so a renamed file shows its new name only when the node is
    /// rebuilt.
    /// </summary>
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
        return file;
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
        return file.Name;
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
        // A new empty list on each access keeps the node a leaf.
        return new List<object>();
      }
    }

  }

}
