/*
 * Wraps a workspace for display as a level button, passing through its name, display text, tooltip
 * and enabled state. It also produces a 16-pixel image from the workspace's icon, loaded through a
 * static shared resource service. The owning control writes the button field when it builds the
 * button, and the collection clears it when the level is removed.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.BrisaLio.Controls;
using System.ComponentModel;
using System.Drawing;

namespace BelneVel.BrisaLio.Internal
{
    public class EngineeringLevelDescription
    {
        #region Fields

        /// <summary>
        /// Shared by every instance and must be assigned before Image is read for any workspace
        /// with an IconName. Otherwise the lookup dereferences null.
        /// </summary>
        internal static ICommonResourceService2 commonResource = null;

        /// <summary>
        ///     Size of the image used.
        /// </summary>
        private const int imageSize = 16;

        /// <summary>
        ///     Button when the <c>EngeninnerLevelDescription</c>
        ///     is visualized in a control.
        /// </summary>
        internal BrisaLioButton button;

        private readonly IWorkspace workspace;

        private Image image;

        #endregion

        #region Constructors

        public EngineeringLevelDescription(IWorkspace workspace)
        {
            this.workspace = workspace;
        }

        #endregion

        #region Properties

        public bool Activated { get; set; }

        public string DisplayName => workspace.DisplayName;

        /// <summary>
        /// The bitmap is cached after the first successful load. If the icon name is empty or the
        /// lookup returns null, the result is null and the lookup is tried again on the next read.
        /// </summary>
        public Image Image
        {
            get
            {
                if (image == null && !string.IsNullOrEmpty(workspace.IconName))
                {
                    var icon = commonResource.GetIcon(workspace.IconName);
                    if (icon != null)
                    {
                        var scIcon = new Icon(icon, new Size(imageSize, imageSize));
                        image = scIcon.ToBitmap();
                    }
                }

                return image;
            }
        }

        /// <summary>
        /// Also serves as the collection key, so two workspaces with the same SystemName cannot
        /// both be added.
        /// </summary>
        public string Name => workspace.SystemName;

        public string Tooltip => workspace.ToolTipText;

        public IWorkspace Workspace => workspace;

        #endregion
    }
}
