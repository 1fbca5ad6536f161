using LanviTix.Programming.Online.Properties;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Online.Commands.Ribbon
{
    /// <summary>
    /// Defines the class to export the ribbon group for online programs.
    /// </summary>
    [Export(typeof(IRibbonGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OnlineProgramsGroup : RibbonGroupBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineProgramsGroup" /> class.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        [ImportingConstructor]
        public OnlineProgramsGroup([Import] ILocalizationService localizationService)
            : base(localizationService)
        {
        }

        /// <summary>
        /// Gets the Ribbon group header.
        /// </summary>
        /// <value>The group header.</value>
        public override string Header
        {
            get
            {
                // Header text is localized through the resources.
                return Properties.Resources.OnlineProgramsGroup;
            }
        }

        /// <summary>
        /// Gets the Ribbon group icon.
        /// </summary>
        /// <value>The group icon.</value>
        public override string Icon
        {
            get
            {
                // no icon
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the group id.
        /// </summary>
        /// <value>The id.</value>
        public override string Id
        {
            get
            {
                // The id must stay stable because ribbon placement is tied to it.
                return "RibbonOnlinePrograms";
            }
        }
    }
}
