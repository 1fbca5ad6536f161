/*
 * A component that implements the structure provider interface, with most members returning fixed
 * values. Names, children, fonts, node objects and drag data come back as null. Capability checks
 * and operations return false, image indexes return -1, text colour is Color.Empty and check state
 * is Unchecked. The void notifications do nothing. Its only state is the assigned view control and
 * two image lists, each returned as stored. ObjectStore is the one member that queries anything:
 * it asks the component's site for the object store service.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

namespace Syritia.Fdt.OSUI.Controls
{
  public class DtmStructureProvider : Component, IStructureProvider
  {
    private IStructureViewControl control;
    private ImageList images;
    private ImageList overlayImages;

    #region IStructureProvider Members

    /// <summary>
    /// Returns null rather than an empty list, so a caller that enumerates the result must test for
    /// null first.
    /// </summary>
    public IList GetChildren(object nodeObj)
    {
      return null;
    }

    public string GetDisplayName(object nodeObj)
    {
      return null;
    }

    public string GetEditableDisplayName(object nodeObj)
    {
      return null;
    }

    public string SetDisplayName(object nodeObj, string value)
    {
      return null;
    }

    /// <summary>
    /// Returns null and ignores defaultFont. GetTextColor below likewise returns Color.Empty
    /// instead of defaultColor.
    /// </summary>
    public Font GetFont(object nodeObj, Font defaultFont)
    {
      return null;
    }

    public Color GetTextColor(object nodeObj, Color defaultColor)
    {
      return Color.Empty;
    }

    public bool HasChildren(object nodeObj)
    {
      return false;
    }

    public bool CanMove(IDataObject dataObject, object target, InsertMode mode)
    {
      return false;
    }
    public bool CanCopy(IDataObject dataObject, object target, InsertMode mode)
    {
      return false;
    }

    public bool CanLink(IDataObject dataObject, object target, InsertMode mode)
    {
      return false;
    }

    public bool CanDelete(object nodeObj)
    {
      return false;
    }

    public bool CanRename(object nodeObj)
    {
      return false;
    }

    public bool Move(IDataObject dataObject, object target, InsertMode mode)
    {
      return false;
    }

    public bool Copy(IDataObject dataObject, object target, InsertMode mode)
    {
      return false;
    }

    public bool Link(IDataObject dataObject, object target, InsertMode mode)
    {
      return false;
    }

    public bool Delete(object nodeObj)
    {
      return false;
    }

    /// <summary>
    /// -1 is returned for every node, the index WinForms image lists use to mean no image. The
    /// overlay index below does the same.
    /// </summary>
    public int GetImageIndex(object nodeObj)
    {
      return -1;
    }

    public int GetOverlayImageIndex(object nodeObj)
    {
      return -1;
    }

    public void NodeAdded(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler)
    {
    }

    public void NodeRemoved(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler)
    {
    }

    /// <summary>
    /// Follows the Try pattern: for any input, including null, the out value is set to null and
    /// false is returned.
    /// </summary>
    public bool TryGetNodeObject(object obj, out object nodeObj)
    {
      nodeObj = null;
      return false;
    }

    public object GetNodeObject(object obj)
    {
      return null;
    }

    public object GetObject(object nodeObj)
    {
      return null;
    }

    public IDataObject GetDragData(object[] tags)
    {
      return null;
    }

    public CheckState GetCheckState(object nodeObj)
    {
      return CheckState.Unchecked;
    }

    public bool IsLeaf(object nodeObj)
    {
      return false;
    }

    public void EnsureVisible(object obj)
    {
    }

    public bool Enabled(object nodeObj)
    {
      return false;
    }

    public void OnDoubleClick(object nodeObj)
    {
    }

    public string GetToolTipText(object nodeObj)
    {
      return null;
    }

    public void OnRootChanged()
    {
    }

    /// <summary>
    /// Stored as given. No member of this class reads it.
    /// </summary>
    public IStructureViewControl Control
    {
      get { return control; }
      set { control = value; }
    }

    public bool SupportsEnsureVisible
    {
      get { return false; }
    }

    /// <summary>
    /// The site is queried on every read, and the result is not cached.
    /// </summary>
    public ObjectStore.IObjectStore ObjectStore
    {
      get
      {
        // An unsited component yields null here instead of throwing.
        if (Site == null) { return null; }
        // A missing service gives null. A service registered under this key with another type
        // would throw InvalidCastException on this direct cast.
        return (IObjectStore)(Site.GetService(typeof(IObjectStore)));

      }
    }
    /// <summary>
    /// Both image lists are kept as assigned and returned unchanged.
    /// </summary>
    public ImageList ImageList
    {
      get { return images; }
      set { images = value; }
    }

    public ImageList OverlayImageList
    {
      get { return overlayImages; }
      set { overlayImages = value; }
    }

    /// <summary>
    /// Returns null whatever menu is passed in, and the given menu is not returned.
    /// </summary>
    public ISyritiaContextMenu2 OnShowContextMenu(ISelectedObject selectedObject, ISyritiaContextMenu2 contextMenu)
    {
      return null;
    }

    #endregion

    #region IStructureProviderEditing Members

    /// <summary>
    /// These parameterless editing members take no node argument. Each Can method returns false,
    /// and each action does nothing.
    /// </summary>
    public bool CanDelete()
    {
      return false;
    }

    public void Delete()
    {
    }

    public bool CanPaste()
    {
      return false;
    }

    public void Paste()
    {
    }

    public bool CanCopy()
    {
      return false;
    }

    public void Copy()
    {
    }

    public bool CanCut()
    {
      return false;
    }

    public void Cut()
    {
    }

    #endregion
  }
}
