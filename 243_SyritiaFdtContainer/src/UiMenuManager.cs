/*
 * Builds a project node's standard function menu, keyed by menu item id. Only a non-root node that
 * is a DTM proxy and whose initialisation succeeds gets entries; any other node gets an empty
 * dictionary. The online state and online-parameter support decide the connect, disconnect and
 * parameter entries. The node's own scan checks decide the two topology entries.
 */
using System.Collections.Generic;
using Jigfdt.Fdt100;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The standard menu entries of a DTM node: online/offline, parameter up/download and the topology scans, enabled
    /// as the node's (initialised) DTM and its state allow.
    /// </summary>
    public partial class UiMenuManager : IUiMenuManager
    {
        private readonly ISyritiaFdtContainer container;

        public UiMenuManager(ISyritiaFdtContainer container)
        {
            this.container = container;
        }

        public IDictionary<UIMenuItemID, IUIMenuItem> GetFdtStdFunctionMenu(IProjectNode projectNode, bool onlyEnabled)
        {
            var menu = new Dictionary<UIMenuItemID, IUIMenuItem>();
            var dtmProxy = projectNode as IDtmProxy;
            // The checks short-circuit, so EnsureIsInitialized runs only for a DTM proxy that is
            // not the root.
            if (dtmProxy == null || projectNode.IsRoot || !this.container.EnsureIsInitialized(dtmProxy))
            {
                return menu;
            }

            bool online = dtmProxy.DtmState == DtmState.FullModelAndOnlineData;
            bool onlineParameter = dtmProxy.EncapsulatedObject is IDtmOnlineParameter;
            // Both scan checks write into this reason, but only their boolean results are used.
            string reason = string.Empty;
            this.Add(menu, UIMenuItemID.DisconnectAndOnlineConnect, !online, onlyEnabled);
            this.Add(menu, UIMenuItemID.Disconnect, online, onlyEnabled);
            this.Add(menu, UIMenuItemID.UploadParameter, online && onlineParameter, onlyEnabled);
            this.Add(menu, UIMenuItemID.DownloadParameter, online && onlineParameter, onlyEnabled);
            this.Add(menu, UIMenuItemID.ScanNodeTopology, projectNode.CanScanTopology2(ref reason), onlyEnabled);
            this.Add(menu, UIMenuItemID.ScanDeviceTopology, projectNode.CanScanTopology(ref reason), onlyEnabled);
            return menu;
        }

        private void Add(IDictionary<UIMenuItemID, IUIMenuItem> menu, UIMenuItemID id, bool enabled, bool onlyEnabled)
        {
            // With onlyEnabled false every item is added, disabled ones included. With it true a
            // disabled item is left out. A repeated id overwrites the earlier entry.
            if (enabled || !onlyEnabled)
            {
                menu[id] = new UIMenuItem(enabled);
            }
        }
    }
}
