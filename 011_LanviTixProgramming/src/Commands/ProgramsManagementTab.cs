using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;

using LanviTix.Programming.Properties;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// ProgramsManagementTab class.
    /// </summary>
    [Export(typeof(IRibbonTab))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class ProgramsManagementTab : IRibbonTab
    {
        /// <summary>
        /// ProgramsManagementTab tag.
        /// </summary>
        public static readonly string ProgramsManagementTabId = "LandaliaProgramsManagementTab";

        /// <summary>
        /// Initializes a new instance of the ProgramsManagementTab class.
        /// </summary>
        [ImportingConstructor]
        public ProgramsManagementTab()
        {
            // Starts empty; groups are added to this collection by other parts after composition.
            RibbonGroups = new ObservableCollection<IRibbonGroup>();
        }

        /// <summary>
        /// Gets header of ribbon tab.
        /// </summary>
        public string Header
        {
            get { return Resources.ProgramsManagementTabHeader; }
        }

        /// <summary>
        /// Gets id of ribbon tab.
        /// </summary>
        public string Id
        {
            get { return ProgramsManagementTabId; }
        }

        /// <summary>
        /// Gets name of ribbon tab.
        /// </summary>
        public string Name
        {
            // Name and Id are the same string, so renaming the id constant renames the tab for
            // both.
            get { return Id; }
        }

        /// <summary>
        /// Gets order of ribbon tab.
        /// </summary>
        public double Order
        {
            // Position among ribbon tabs; tabs are sorted by this value.
            get { return 102d; }
        }

        /// <summary>
        /// Gets contextual tab group id.
        /// </summary>
        public string ContextualTabGroupKey
        {
            get
            {
                // Puts the tab in the contextual KRL tab group, so it shows only when that group
                // does.
                return ContextualKrlTabGroup.TabGroupKey;
            }
        }

        /// <summary>
        /// Gets a collection of ribbon groups associated with the current tab.
        /// </summary>
        public ObservableCollection<IRibbonGroup> RibbonGroups { get; }
    }
}
