/*
 * Declares a shared ribbon tab for online connection management, with a localized header and a
 * fixed id that also serves as its name. The tab is tied to the online contextual tab group.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using LanviTix.Programming.Properties;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Ribbon tab to manage online configurations.
    /// </summary>
    [Export(typeof(IRibbonTab))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class OnlineConnectionTab : IRibbonTab
    {
        /// <summary>
        /// Public so other code can address this tab by id.
        /// </summary>
        public static readonly string OnlineConnectionManagementTabId = "LandaliaOnlineConnectionTab";

        [ImportingConstructor]
        public OnlineConnectionTab()
        {
            // Starts empty; because the collection is observable, groups added later raise change
            // notifications.
            RibbonGroups = new ObservableCollection<IRibbonGroup>();
        }

        /// <inheritdoc />
        public string Header => Resources.OnlineConnectionManagementTabHeader;

        /// <inheritdoc />
        public string Id => OnlineConnectionManagementTabId;

        /// <inheritdoc />
        public string Name => Id;

        /// <inheritdoc />
        public double Order => 101.0;
        
        /// <inheritdoc />
        public string ContextualTabGroupKey => ContextualOnlineTabGroup.TabGroupKey;

        /// <inheritdoc />
        public ObservableCollection<IRibbonGroup> RibbonGroups { get; }

    }
}
