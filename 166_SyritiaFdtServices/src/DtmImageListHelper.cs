/*
 * Builds and caches the image lists that a tree view uses for node icons and overlay icons. The
 * constructor seeds the node list from a resource service and loads the overlay list from a
 * resource assembly. GetImageIndex finds a node's icon by its SystemTag. On a miss it loads the
 * icon from the node's icon path or Icon property, converts it to a bitmap and appends it, so
 * later calls hit the cache. Dispose releases both image lists.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Components;

namespace Syritia.Fdt.Services {
    internal class DtmImageListHelper : IDisposable {
        private bool disposed = false;
        
        /// <summary>
        /// Index 0 holds the first image the constructor added, which is the unknown icon only when
        /// the resource service returned that icon.
        /// </summary>
        public const int UNKNOWN_ICON_IMAGE_INDEX = 0;

        /// <summary>
        /// Matches the -1 that ImageList's IndexOfKey returns for a key it does not hold, so lookup
        /// results can be compared against it directly.
        /// </summary>
        private const int NO_ICON_IMAGE_INDEX = -1;
        private const string UNKNOWN_ICON_RESOURCE_KEY = "File.Properties.Icon";
        private const string ROOTNODE_ICON_RESOURCE_KEY = "StructureProvider.RootNode.Icon";
        public const string ROOTNODE_ICON_NAME = "RootNodeIcon";
        private const string DELETED_OVERLAY_RESOURCE_KEY = "FdtTree.DeletedOverlay";
        private const string PLUS_OVERLAY_RESOURCE_KEY = "FdtTree.PlusOverlay";

        #region "Dispose"

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so the image lists, which may already be finalized, are left
        /// alone there; the disposed flag turns repeated calls into no-ops.
        /// </summary>
        void Dispose(bool disposing) {
            if (!disposed) {
                if (disposing) {
                    // Dispose managed objects. 
                    dtmImageList.Dispose();
                    overlayImageList.Dispose();
                }
                disposed = true;
            }

        }

        ~DtmImageListHelper() {
            Dispose(false);
        }

        #endregion

        private ImageList dtmImageList;
        private ImageList overlayImageList;

        /// <summary>
        /// Defines the image list of all icons used in the data model tree
        /// </summary>
        public ImageList DtmImageList {
            get { return dtmImageList; }
        }

        public ImageList OverlayImageList {
            get { return overlayImageList; }
        }

        public DtmImageListHelper(ICommonResourceService2 resourceService) {
            dtmImageList = new ImageList();
            overlayImageList = new ImageList();
            if (resourceService != null) {
                Icon icon = resourceService.GetIcon(UNKNOWN_ICON_RESOURCE_KEY);
                if (icon != null) { dtmImageList.Images.Add("UnknownIcon", icon); }
                icon = resourceService.GetIcon(ROOTNODE_ICON_RESOURCE_KEY);
                if (icon != null) { dtmImageList.Images.Add(ROOTNODE_ICON_NAME, icon); }
            }
            InitializeOverlayImageList();
        }

        /// <summary>
        /// This Image list must be initialized with the same order as defined in the enum OverlayIcon
        /// </summary>
        private void InitializeOverlayImageList() {
            // Clearing first means the overlay list never keeps stale entries if this method runs
            // again.
            overlayImageList.Images.Clear();
            ResourceManager resources = new ResourceManager("FDTResources.IconsAndImages",
                                                            System.Reflection.Assembly.Load("FDTResources"));
            if (resources != null) {
                Icon icon = resources.GetObject(DELETED_OVERLAY_RESOURCE_KEY) as Icon;
                if (icon != null) {
                    overlayImageList.Images.Add(ConvertIconToBitmap(icon));
                    // Naming the entries lets GetOverlayImageIndex find overlays by key instead of
                    // relying on list positions.
                    overlayImageList.Images.SetKeyName(0, "DeletedIcon");
                }
                icon = resources.GetObject(PLUS_OVERLAY_RESOURCE_KEY) as Icon;
                if (icon != null) {
                    overlayImageList.Images.Add(ConvertIconToBitmap(icon));
                    overlayImageList.Images.SetKeyName(1, "PlusIcon");
                }
            }          
        }

        private static Icon GetIconByPath(string path) {
            Icon icon = null;
            try {
                // An empty path or a path with no file yields null rather than an exception; only
                // FileNotFoundException is caught around the Icon constructor.
                if (!string.IsNullOrEmpty(path) && File.Exists(path)) {
                    icon = new Icon(path);
                }
            } catch (System.IO.FileNotFoundException) {
                icon = null;
            }
            return icon;
        }

        private static Image ConvertIconToBitmap(Icon icon) {
            // The bitmap takes the icon's own size, so a 16x16 icon gives a 16x16 image; the area
            // is filled with Color.Empty before the icon is drawn on top.
            Image image = new Bitmap(icon.Width, icon.Height, PixelFormat.Format32bppRgb);
            Graphics g = Graphics.FromImage(image);
            SolidBrush brush = new SolidBrush(Color.Empty);
            g.FillRectangle(brush, new Rectangle(0, 0, image.Width, image.Height));
            brush.Dispose();
            g.DrawIcon(icon, 0, 0);
            g.Dispose();
            return image;
        }

        private int AddImage(IProjectNode projectNode, Image image) {
            // Count read before Add is the position the new image lands at: with 2 images present,
            // the new one goes to index 2 and is keyed by SystemTag for later lookups.
            int index = dtmImageList.Images.Count;
            dtmImageList.Images.Add(image);
            dtmImageList.Images.SetKeyName(index, projectNode.SystemTag);
            return index;
        }

        public int AddIcon(IProjectNode projectNode, Icon icon) {
            if (icon == null) {
                // A null icon adds nothing and falls back to the unknown-icon index.
                return UNKNOWN_ICON_IMAGE_INDEX;
            }
            return AddImage(projectNode, ConvertIconToBitmap(icon));
        }

        public int GetImageIndex(IProjectNode projectNode) {
            // Nodes sharing a SystemTag share one cached image, so each tag's icon is loaded and
            // converted only once.
            int imageIndex = dtmImageList.Images.IndexOfKey(projectNode.SystemTag);
            if (imageIndex != NO_ICON_IMAGE_INDEX) {
                return imageIndex;
            }
            Icon icon = GetIconFromProjectNode(projectNode);
            if (icon != null) {
                return AddIcon(projectNode, icon);
            }
            return UNKNOWN_ICON_IMAGE_INDEX;
        }

        public int GetOverlayImageIndex(OverlayIcon overlayIcon) {
            // None, any unlisted enum value, and a key missing from the overlay list all give -1.
            switch (overlayIcon) {
                case OverlayIcon.None:
                    return NO_ICON_IMAGE_INDEX;
                case OverlayIcon.DeletedIcon:
                    return overlayImageList.Images.IndexOfKey("DeletedIcon");
                case OverlayIcon.PlusIcon:
                    return overlayImageList.Images.IndexOfKey("PlusIcon");
                default:
                    return NO_ICON_IMAGE_INDEX;
            }
        }

        public static Icon GetIconFromProjectNode(IProjectNode projectNode) {
            // A non-empty IconName takes priority: if that file is missing the result is null,
            // even when the node's Icon property is set.
            if (!string.IsNullOrEmpty(projectNode.IconName)) {
                return GetIconByPath(projectNode.IconName);
            }
            if (projectNode.Icon != null) {
                return projectNode.Icon;
            }
            return null;
        }
    }
}
