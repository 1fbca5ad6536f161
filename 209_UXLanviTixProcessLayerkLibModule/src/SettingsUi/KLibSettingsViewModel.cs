/*
 * Supplies the objects that a settings view binds to. Each read of the property builds a new
 * single-item list whose handler wraps the action item passed in.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    [ExcludeFromCodeCoverage]
    public class KLibSettingsViewModel
    {
        private readonly IKLibSettingsActionItem _actionItem;

        public KLibSettingsViewModel(IKLibSettingsActionItem actionItem)
        {
            _actionItem = actionItem;

        }
        public IEnumerable<object> KLibSettingsObjects
        {
            get { return new List<object> {new KLibSettingsPropertyUiHandler(_actionItem)}; }
        }

    }
}
