/*
 * Reads the arc-weld add-on setting from the IoC container. Both checks return false when the
 * container yields null, so a missing setting neither defeats nor enables arc welding.
 */
using UXAddOn.ArcWeld;

namespace UX.LanviTix.ProcessLayer.ArcWelding.Utilities
{
    using Caliburn.Micro;

    public static class IsEnabledHelper
    {
        public static bool CheckIsDefeated()
        {
            var arcWeldAddOnSetting = IoC.Get<IArcWeldAddOnSetting>() ;
            return arcWeldAddOnSetting != null && !arcWeldAddOnSetting.IsEnabled;
        }
        
        public static bool CheckIsEnabled()
        {
            var arcWeldAddOnSetting = IoC.Get<IArcWeldAddOnSetting>();
            return arcWeldAddOnSetting != null && arcWeldAddOnSetting.IsEnabled;
        }
    }
}
