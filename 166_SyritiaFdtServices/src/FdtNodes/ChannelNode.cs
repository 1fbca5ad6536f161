using System.Drawing;

using Syritia.Fdt.Container;
using Syritia.ObjectStoreUI.StructureProvider;

namespace Syritia.Fdt.Services.FdtNodes {

	/// <summary>BaseNode specializing, for channels.</summary>
	internal class ChannelNode : BaseNode {

		public ChannelNode(IFdtChannelProxy channelProxy, IStructureProvider structureProvider) 
				: base(channelProxy, structureProvider) {
		}

		protected IFdtChannelProxy ChannelProxy {
			get { return this.ProjectNode as IFdtChannelProxy; }
		}

		/// <summary>Gets the textColor associated to the channel, related to the parent 
		/// state if the associated channel is a DtmProxy.</summary>
		public override Color GetTextColor(Color defaultColor) {
			// Only a channel whose parent is a DTM proxy gets a state colour; any other channel
			// falls back to the base colour.
			IDtmProxy parentIfDtm = ChannelProxy.Parent as IDtmProxy;
			if (parentIfDtm != null) {

				bool isInstalled;
				bool isEnabled;

                // Both flags come from the same catalog test, so they are always equal and the
                // Blue branch below is never reached.
                if(this.FDTStructureProvider.SyritiaFdtContainer.DtmCatalog.Contains(parentIfDtm)) {
                    isInstalled = true;
                    isEnabled = true;
                }
                else {
                    isInstalled = false;
                    isEnabled = false;
                }

                // Gray marks a parent DTM that is not in the catalog; this check runs before the
                // modified-state check, so Gray wins.
                if (!isInstalled) {
                    return Color.Gray;
                }
                if (!isEnabled) {
						return Color.Blue;
                }
				if(parentIfDtm.DtmState == DtmState.FlaggedAsPropertyModified) {
						return Color.LimeGreen;
				}
			}
			return base.GetTextColor(defaultColor);
		}

		/// <summary>Gets the font associated to the channel, related to the parent 
		/// state if the associated channel is a DtmProxy.</summary>
		public override Font GetFont(Font defaultFont) {
			IDtmProxy parentIfDtm = ChannelProxy.Parent as IDtmProxy;
			// The italic font reuses every other attribute of the default font, so only the style
			// changes for a modified parent DTM.
			if (parentIfDtm != null && parentIfDtm.DtmState == DtmState.FlaggedAsPropertyModified) {
				return new Font(defaultFont.FontFamily, defaultFont.Size,
					FontStyle.Italic, defaultFont.Unit, defaultFont.GdiCharSet, defaultFont.GdiVerticalFont);
			}
			return base.GetFont(defaultFont);         
		}

		/// <summary>Gets a value indicating whether the node label is allowed to get updated.</summary>
		public override bool AllowRename {  
			get {           
				// Renaming needs both the provider setting (Tag display pattern) and the base
				// node's own permission.
				return this.FDTStructureProvider.IsDtmRenamingEnabled() && base.AllowRename;
			}
		}
	}
}
