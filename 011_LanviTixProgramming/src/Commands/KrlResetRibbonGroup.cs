using System.ComponentModel.Composition;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{

    /// <summary>
    ///     The Ribbon group resetting KRL files and programs.
    /// </summary>
    [Export(typeof(IRibbonGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class KrlResetRibbonGroup : RibbonGroupBase
    {

        #region DI Constructor and Destructor

        /// <summary>
        ///     Default constructor used by the DI.
        /// </summary>
        /// <param name="localizationService"></param>
        [ImportingConstructor]
        public KrlResetRibbonGroup([Import] ILocalizationService localizationService) : base(localizationService)
        {
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public override string Id => "KrlReset";

        /// <inheritdoc />
        public override string Header => Resources.ResetCategory;

        /// <inheritdoc />
        public override string Icon => IconNames.ResetSystemKrlFilesIcon;

        #endregion

    }

}
