/*
 * Abstract base for tree providers that type their node objects as T and serve them to the view
 * through the non-generic IStructureProvider interface, whose explicit members cast each object to
 * T and forward to the typed virtual or abstract members. When a Site is assigned, it pulls
 * IObjectStore from the site's services, and ObjectStore, ClipboardManager and GetDragData depend
 * on that having happened. It also owns the node image list, appending images on demand and
 * caching their indices by image name, plus an overlay list. Most display and clipboard members
 * have neutral defaults that subclasses override one by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI.StructureProvider
{
    /// <summary>
    /// Provider of display information to the structure view control.
    /// </summary>
    public abstract class StructureProvider<T> : Component, IStructureProvider<T> where T : class
    {
        #region Fields

        /// <summary>
        /// Set only through the Control property, which also fires OnControlAssigned.
        /// </summary>
        private IStructureViewControl control;
        private ImageList imageList;
        /// <summary>
        /// Null until Initialize runs from the Site setter.
        /// </summary>
        private IObjectStore objectStore;
        private ImageList overlayImageList;

        /// <summary>
        /// Maps image names to indices in ImageList; filled by GetImageIndex, never cleared or
        /// shrunk.
        /// </summary>
        private readonly Dictionary<string, int> imageNames = new Dictionary<string, int>();

        #endregion

        #region Structors

        protected StructureProvider()
        {
            // Index 0 holds the default image, so images added later by GetImageIndex start at 1.
            imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            imageList.Images.Add(Properties.Resources.Default);

            overlayImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            // Overlay images are keyed by name and ObjRef is the only one added here;
            // GetOverlayImageIndex still returns -1 unless overridden.
            overlayImageList.Images.Add("ObjRef", Properties.Resources.ObjRef);
        }

        #endregion

        #region IStructureProvider<T> members

        public abstract IList<T> GetChildren(T nodeObj);
        public abstract string GetDisplayName(T nodeObj);
        public abstract string GetEditableDisplayName(T nodeObj);
        public abstract string SetDisplayName(T nodeObj, string value);

        public abstract bool HasChildren(T nodeObj);
        public abstract void NodeAdded(T nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler);
        public abstract void NodeRemoved(T nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler);

        public abstract bool CanMove(IDataObject dataObject, T target, InsertMode mode);
        public abstract bool CanCopy(IDataObject dataObject, T target, InsertMode mode);
        public abstract bool CanLink(IDataObject dataObject, T target, InsertMode mode);
        public abstract bool CanDelete(T nodeObj);
        public abstract bool CanRename(T nodeObj);

        public abstract bool Move(IDataObject dataObject, T target, InsertMode mode);
        public abstract bool Copy(IDataObject dataObject, T target, InsertMode mode);
        public abstract bool Link(IDataObject dataObject, T target, InsertMode mode);
        public abstract bool Delete(T nodeObj);

        #endregion

        #region IStructureProvider members

        public IStructureViewControl Control
        {
            get { return this.control; }
            set
            {
                this.control = value;
                // The hook runs after the field is stored, including when the control is set to
                // null.
                this.OnControlAssigned();
            }
        }

        protected IClipboardManager ClipboardManager
        {
            // Reads through objectStore without a null check, so Initialize must have run first.
            get { return this.objectStore.ClipboardManager; }
        }

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;

                // Only a non-null site triggers Initialize; clearing the site keeps the last
                // object store.
                if (value != null)
                    this.Initialize();
            }
        }

        #endregion

        #region IStructureProvider<T> members

        public ImageList ImageList
        {
            get { return imageList; }
            // Swapping the list does not clear imageNames, so indices cached earlier keep being
            // returned for the new list.
            set { imageList = value; }
        }

        public ImageList OverlayImageList
        {
            get { return overlayImageList; }
            set { overlayImageList = value; }
        }

        public IObjectStore ObjectStore
        {
            get { return this.objectStore; }
        }

        #endregion

        protected virtual void Initialize()
        {
            // Component.GetService asks the site; without the service, or without a site,
            // objectStore becomes null.
            objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore;
        }

        /// <summary>
        /// Hook for subclasses, called after every Control assignment.
        /// </summary>
        protected virtual void OnControlAssigned()
        {
        }

        #region IStructureProvider<T> members

        public virtual bool TryGetNodeObject(object obj, out T nodeObj)
        {
            // Unlike GetNodeObject, a null obj throws instead of returning false.
            if (obj == null)
                throw new ArgumentNullException("obj");

            nodeObj = obj as T;
            return nodeObj != null;
        }

        public virtual T GetNodeObject(object obj)
        {
            // Null for any object that is not a T, with no exception.
            return obj as T;
        }

        public virtual object GetObject(T nodeObj)
        {
            // Identity by default; GetImageName, GetImage and GetDragData all go through this, so
            // overriding it changes what they read.
            return nodeObj;
        }

        public virtual Font GetFont(T nodeObj, Font defaultFont)
        {
            return defaultFont;
        }

        public virtual Color GetTextColor(T nodeObj, Color defaultColor)
        {
            return defaultColor;
        }

        public virtual CheckState GetCheckState(T nodeObj)
        {
            // Default states shown in the view; override per node as needed.
            return CheckState.Unchecked;
        }

        public virtual bool IsLeaf(T nodeObj)
        {
            return false;
        }

        public virtual bool Enabled(T nodeObj)
        {
            return true;
        }

        public virtual void OnDoubleClick(T nodeObj)
        {
        }

        public virtual string GetToolTipText(T nodeObj)
        {
            return null;
        }

        public virtual IDataObject GetDragData(params object[] tags)
        {
            List<object> objects = new List<object>();

            // Each tag is cast to T, so a tag of another type throws InvalidCastException, while
            // null tags and tags GetObject maps to null are skipped.
            foreach (T tag in tags)
            {
                object nodeObj = GetObject(tag);
                if (nodeObj != null)
                    objects.Add(nodeObj);
            }

            // The surviving objects are packed into drag data by the store's clipboard manager,
            // which needs the provider to be sited.
            return objectStore.ClipboardManager.GetDragData(objects.ToArray());
        }

        #endregion

        #region Images

        public virtual int GetImageIndex(T nodeObj)
        {
            if (nodeObj == null)
                return -1;

            string imageName = GetImageName(nodeObj);
            // Nodes without an image name get -1 and nothing is cached.
            if (imageName == null)
                return -1;

            int imageIndex;

            // Only the first request for a name loads the image; later calls with that name return
            // the cached index without calling GetImage.
            if (!imageNames.TryGetValue(imageName, out imageIndex))
            {
                object image = GetImage(nodeObj);

                ImageItem imageItem = image as ImageItem;
                // An ImageItem wrapper is unwrapped so its Image is handled like a plain image or
                // icon.
                if (imageItem != null)
                    image = imageItem.Image;

                Image img = image as Image;

                if (img != null)
                {
                    ImageList.Images.Add(img);
                }
                else
                {
                    Icon icon = image as Icon;
                    if (icon != null)
                    {
                        try
                        {
                            // Icons are copied at 16x16 before adding; a Win32Exception returns -1
                            // without caching, so the next call tries again.
                            ImageList.Images.Add(new Icon(icon, 16, 16));
                        }
                        catch (Win32Exception)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        // Any other image type, including null, gives -1 and is not cached either.
                        return -1;
                    }
                }

                // The new image is the last in the list, so its index is Count - 1: with only the
                // default at 0, the first cached name maps to 1 and the next to 2.
                imageIndex = ImageList.Images.Count - 1;

                // The cache is keyed by name alone, so objects reporting the same name share
                // whichever image was added first.
                imageNames.Add(imageName, imageIndex);
            }

            return imageIndex;
        }

        public virtual int GetOverlayImageIndex(T nodeObj)
        {
            return -1;
        }

        protected virtual string GetImageName(T nodeObj)
        {
            // The name is the cache key for GetImageIndex, so it must be stable for a given image.
            return DefaultImageAttribute.GetName(GetObject(nodeObj));
        }

        protected virtual object GetImage(T nodeObj)
        {
            // May return an Image, an Icon or an ImageItem wrapping one; GetImageIndex rejects
            // anything else.
            return DefaultImageAttribute.GetValue(GetObject(nodeObj));
        }

        #endregion

        #region IStructureProvider Members

        IList IStructureProvider.GetChildren(object nodeObj)
        {
            // The typed result must also implement the non-generic IList, as arrays and List<T>
            // do, or this cast throws InvalidCastException.
            return (IList)GetChildren((T)nodeObj);
        }

        string IStructureProvider.GetDisplayName(object nodeObj)
        {
            // Each explicit member casts to T: null passes through as null, an object of another
            // type throws InvalidCastException.
            return GetDisplayName((T)nodeObj);
        }

        string IStructureProvider.GetEditableDisplayName(object nodeObj)
        {
            return GetEditableDisplayName((T)nodeObj);
        }

        string IStructureProvider.SetDisplayName(object nodeObj, string value)
        {
            return SetDisplayName((T)nodeObj, value);
        }

        Font IStructureProvider.GetFont(object nodeObj, Font defaultFont)
        {
            return GetFont((T)nodeObj, defaultFont);
        }

        Color IStructureProvider.GetTextColor(object nodeObj, Color defaultColor)
        {
            return GetTextColor((T)nodeObj, defaultColor);
        }

        bool IStructureProvider.HasChildren(object nodeObj)
        {
            return HasChildren((T)nodeObj);
        }

        bool IStructureProvider.CanMove(IDataObject dataObject, object target, InsertMode mode)
        {
            return CanMove(dataObject, (T)target, mode);
        }

        bool IStructureProvider.CanCopy(IDataObject dataObject, object target, InsertMode mode)
        {
            return CanCopy(dataObject, (T)target, mode);
        }

        bool IStructureProvider.CanLink(IDataObject descriptors, object target, InsertMode mode)
        {
            return CanLink(descriptors, (T)target, mode);
        }

        bool IStructureProvider.CanDelete(object nodeObj)
        {
            return CanDelete((T)nodeObj);
        }

        bool IStructureProvider.CanRename(object nodeObj)
        {
            return CanRename((T)nodeObj);
        }

        bool IStructureProvider.Move(IDataObject descriptors, object target, InsertMode mode)
        {
            return Move(descriptors, (T)target, mode);
        }

        bool IStructureProvider.Copy(IDataObject descriptors, object target, InsertMode mode)
        {
            return Copy(descriptors, (T)target, mode);
        }

        bool IStructureProvider.Link(IDataObject descriptors, object target, InsertMode mode)
        {
            return Link(descriptors, (T)target, mode);
        }

        bool IStructureProvider.Delete(object nodeObj)
        {
            return Delete((T)nodeObj);
        }

        int IStructureProvider.GetImageIndex(object nodeObj)
        {
            return GetImageIndex((T)nodeObj);
        }

        int IStructureProvider.GetOverlayImageIndex(object nodeObj)
        {
            return GetOverlayImageIndex((T)nodeObj);
        }

        void IStructureProvider.NodeAdded(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler)
        {
            NodeAdded((T)nodeObj, propertyChangedEventHandler, listChangedEventHandler);
        }

        void IStructureProvider.NodeRemoved(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler)
        {
            NodeRemoved((T)nodeObj, propertyChangedEventHandler, listChangedEventHandler);
        }

        bool IStructureProvider.TryGetNodeObject(object obj, out object nodeObj)
        {
            T nodeObjT;

            // Bridges the typed out parameter to object; a failed lookup always reports null.
            if (TryGetNodeObject(obj, out nodeObjT))
            {
                nodeObj = nodeObjT;
                return true;
            }
            else
            {
                nodeObj = null;
                return false;
            }
        }

        object IStructureProvider.GetNodeObject(object obj)
        {
            // No cast here, so any object is accepted and a non-T yields null.
            return GetNodeObject(obj);
        }

        object IStructureProvider.GetObject(object nodeObj)
        {
            return GetObject((T)nodeObj);
        }

        CheckState IStructureProvider.GetCheckState(object nodeObj)
        {
            return GetCheckState((T)nodeObj);
        }

        bool IStructureProvider.IsLeaf(object nodeObj)
        {
            return IsLeaf((T)nodeObj);
        }

        /// <summary>
        /// Overide this if your provider supports <see cref="IStructureProvider.EnsureVisible"/>
        /// </summary>
        public virtual bool SupportsEnsureVisible
        {
            // Callers should check this before EnsureVisible, which throws in the base class.
            get { return false; }
        }

        public virtual void EnsureVisible(Object obj)
        {
            // An override that makes SupportsEnsureVisible return true must also override this
            // method.
            throw new NotSupportedException(
                "Syritia.ObjectStoreUI.StructureProvider.StructureProvider.EnsureVisible( object obj )");
        }


        bool IStructureProvider.Enabled(object nodeObj)
        {
            return Enabled((T)nodeObj);
        }

        void IStructureProvider.OnDoubleClick(object nodeObj)
        {
            OnDoubleClick((T)nodeObj);
        }

        string IStructureProvider.GetToolTipText(object nodeObj)
        {
            return GetToolTipText((T)nodeObj);
        }

        #endregion

        #region IStructureProvider2 Members

        /// <summary>
        /// Called when a root node has been assigned to the control.
        /// </summary>
        public virtual void OnRootChanged()
        {
            //Default do nothing!
        }

        #endregion

        #region IStructureProvider3 Members

        /// <summary>
        ///  Called when user clicks the right mouse button in the tree and the context menu is about the be shown.
        /// </summary>
        /// <param name="selectedObject">The <see cref="ISelectedObject"/>.</param>
        /// <param name="contextMenu">The <see cref="ISyritiaContextMenu2"/> that will be shown.</param>
        /// <returns><see cref="ISyritiaContextMenu2"/></returns>
        public virtual ISyritiaContextMenu2 OnShowContextMenu(ISelectedObject selectedObject, ISyritiaContextMenu2 contextMenu)
        {
            // The menu is shown as given; an override may change or replace it before it appears.
            return contextMenu;
        }

        /// <summary>
        /// Notify that the provider should handle a delete operation.
        /// </summary>
        /// <returns>Return true if the provider handle the delete operation.</returns>
        public virtual bool CanDelete()
        {
            // The parameterless Can* members all return false and their action members do nothing,
            // so a subclass opts in per operation by overriding both the check and the action.
            return false;
        }

        /// <summary>
        /// Notify that the provider should handle a delete operation.
        /// </summary>
        public virtual void Delete()
        {
            
        }

        /// <summary>
        /// Notify that the provider should handle a paste operation.
        /// </summary>
        /// <returns>Return true if the provider handle the paste operation.</returns>
        public virtual bool CanPaste()
        {
            return false;
        }

        /// <summary>
        /// Notify that the provider should handle a paste operation.
        /// </summary>
        public virtual void Paste()
        {
            
        }

        /// <summary>
        /// Notify that the provider should handle a copy operation.
        /// </summary>
        /// <returns>Return true if the provider handle the copy operation.</returns>
        public virtual bool CanCopy()
        {
            return false;
        }

        /// <summary>
        /// Notify that the provider should handle a copy operation.
        /// </summary>
        public virtual void Copy()
        {
            
        }

        /// <summary>
        /// Notify that the provider should handle a cut operation.
        /// </summary>
        /// <returns>Return true if the provider handle the cut operation.</returns>
        public virtual bool CanCut()
        {
            return false;
        }

        /// <summary>
        /// Notify that the provider should handle a cut operation.
        /// </summary>
        public virtual void Cut()
        {
            
        }
        #endregion
    }
}
