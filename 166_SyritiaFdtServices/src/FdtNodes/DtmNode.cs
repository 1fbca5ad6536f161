using System;
using System.Drawing;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.Utils;
using Syritia.ObjectStoreUI.StructureProvider;

namespace Syritia.Fdt.Services.FdtNodes
{
    /// <summary>
    /// The node object class for data objects of type 'Dtm'.
    /// </summary>
    internal class DtmNode : BaseNode
    {
        /// <summary>
        /// Creates a DTM node.
        /// </summary>
        /// <param name="dtmProxy">A library node represented by this DTM node.</param>
        /// <param name="structureProvider">The DTMStructureProvider that uses this node object.</param>
        public DtmNode(IDtmProxy dtmProxy, IStructureProvider structureProvider)
            : base(dtmProxy, structureProvider)
        {
            // Subscriptions are removed again when the project closes, so nodes do not stay alive
            // through the proxy's events.
            dtmProxy.SyritiaFdtContainer.ProjectClosed += SyritiaFdtContainerProjectClosed;
            dtmProxy.OnlineStateChanged += dtmProxy_OnlineStateChanged;
        }

        /// <summary>
        /// Gets whether the node can be renamed.
        /// </summary>
        public override bool AllowRename
        {
            get
            {
                // Renaming must be allowed globally by the provider and by the base node.
                return this.FDTStructureProvider.IsDtmRenamingEnabled() && base.AllowRename;
            }
        }

        /// <summary>
        /// Gets the display name to use.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Utility.CreateDtmNameFromPattern(DtmNameDisplayPattern.DtmTypeName, false, DtmProxy);
            }
        }

        /// <summary>
        /// Provides a shortcut to the Tag as DtmProxy object.
        /// </summary>
        protected IDtmProxy DtmProxy
        {
            get
            {
                return this.ProjectNode as IDtmProxy;
            }
        }

        /// <summary>
        /// Shows items with full model and online data in italic.
        /// </summary>
        /// <param name="defaultFont">The font to modify.</param>
        /// <returns>The new font.</returns>
        public override Font GetFont(Font defaultFont)
        {
            // A new Font is created on every call in this state; other states use the base font.
            if (this.DtmProxy.DtmState == DtmState.FullModelAndOnlineData)
            {
                return new Font(
                    defaultFont.FontFamily,
                    defaultFont.Size,
                    FontStyle.Italic,
                    defaultFont.Unit,
                    defaultFont.GdiCharSet,
                    defaultFont.GdiVerticalFont);
            }
            else
            {
                return base.GetFont(defaultFont);
            }
        }

        /// <summary>
        /// Items with A + over the icon have hidden subitems.
        /// </summary>
        /// <returns>The OverlayIcon or OverlayIcon.None that determines which overlay image to use.</returns>
        public override OverlayIcon GetOverlayIcon()
        {
            bool hidden = false;

            // Any single invisible child is enough to show the plus overlay; a node with no
            // children never gets one.
            if (this.ProjectNode.Children.Count > 0)
            {
                foreach (IProjectNode child in ProjectNode.Children)
                {
                    if (!child.IsVisible)
                    {
                        hidden = true;
                        break;
                    }
                }
            }
            return hidden ? OverlayIcon.PlusIcon : OverlayIcon.None;
        }

        /// <summary>
        /// Determination of the text color depending on the project state.
        /// </summary>
        /// <param name="defaultColor">The color to be returned if not specified by the user.</param>
        /// <returns>The color used for the dtm node in the FDT structure view.</returns>
        public override Color GetTextColor(Color defaultColor)
        {
            bool parentDtmReferenced;
            bool dtmReferenced;

            // Gray: device not in the catalog. Blue: device in the catalog but its parent not. A
            // device without parent counts as having a referenced parent.
            if (this.FDTStructureProvider.SyritiaFdtContainer.DtmCatalog.Contains(this.DtmProxy))
            {
                dtmReferenced = true;
                if (DtmProxy.ParentDtm != null)
                {
                    parentDtmReferenced = this.FDTStructureProvider.SyritiaFdtContainer.DtmCatalog.Contains(
                        this.DtmProxy.ParentDtm);
                }
                else
                {
                    parentDtmReferenced = true;
                }
            }
            else
            {
                parentDtmReferenced = false;
                dtmReferenced = false;
            }

            if (!dtmReferenced)
                return Color.Gray;

            if (!parentDtmReferenced)
                return Color.Blue;
            
            // LimeGreen for full model with online data, otherwise the base colour.
            return DtmProxy.DtmState == DtmState.FullModelAndOnlineData ? Color.LimeGreen : base.GetTextColor(defaultColor);
        }

        protected void dtmProxy_OnlineStateChanged(object sender, OnlineStateChangedEventArgs e)
        {
            // trigger refresh of all items which only depends on the online state of this device
            base.OnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
            // Children are refreshed too because their appearance depends on this device's online
            // state.
            foreach(var v in this.FDTStructureProvider.GetChildren(this))
            {
                base.OnPropertyChanged(v, new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
            }
        }

        private void SyritiaFdtContainerProjectClosed(object sender, ProjectClosedEventArgs e)
        {
            // Unsubscribed here rather than on node removal, so the handlers stay attached until
            // the project closes.
            this.DtmProxy.SyritiaFdtContainer.ProjectClosed -= this.SyritiaFdtContainerProjectClosed;
            this.DtmProxy.OnlineStateChanged -= dtmProxy_OnlineStateChanged;
        }
    }
}
