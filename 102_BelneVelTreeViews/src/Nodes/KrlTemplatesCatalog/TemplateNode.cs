/*
 * Wraps one template as a draggable tree node that takes its text, tooltip and icon from the
 * template.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.Templates;

namespace BelneVel.TreeViews.Nodes.KrlTemplatesCatalog
{
    /// <summary>
    /// The tree node for a KRL template.
    /// </summary>
    internal class TemplateNode : LandaliaTreeBaseNode, ISupportCustomDrag
    {
        public TemplateNode(IStructureProvider provider, ITemplate template) : base(provider)
        {
            Template = template;
        }

        public IDataObject GetDragData()
        {
            // Drop targets must ask for the "BelneVel.Template" format to receive the template.
            return new DataObject("BelneVel.Template", Template);
        }

        public override string DisplayName
        {
            get { return Template.DisplayName; }
        }

        public override object Image
        {
            get
            {
                // A WPF BitmapImage is turned into a System.Drawing Icon for the tree; any other
                // icon object is passed through unchanged.
                var bitmapImage = Template.Icon as BitmapImage;
                if(bitmapImage != null) return GetIconFromBitmapImage(bitmapImage);
                return Template.Icon;
            }
        }

        public override string ImageName
        {
            get { return Template.Icon.ToString(); }
        }

        public override object Object
        {
            get { return Template; }
        }

        public ITemplate Template { get; set; }

        public override string ToolTipText
        {
            get { return Template.Description; }
        }

        #region Privat

        /// <summary>
        /// Reads the image's UriSource as an application resource stream and builds an Icon from
        /// it. A null image, a resource that is not found, or any exception, such as a URI that is
        /// not a WPF resource or data that is not an icon, yields null, so the node can end up with
        /// no image. The stream is disposed once the Icon is constructed.
        /// </summary>
        private static Icon GetIconFromBitmapImage([CanBeNull] BitmapImage image)
        {
            if (image == null) return null;

            try
            {
                var getManifestResourceInfo = System.Windows.Application.GetResourceStream(image.UriSource);
                if (getManifestResourceInfo != null)
                {
                    using (var stream = getManifestResourceInfo.Stream)
                    {
                        return new Icon(stream);
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        #endregion
    }
}
