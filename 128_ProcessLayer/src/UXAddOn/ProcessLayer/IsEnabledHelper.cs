using System.Linq;
using Caliburn.Micro;
using UXAddOn.ProcessLayer;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UXAddOn.ProcessLayer
{
    namespace Utilities
    {
        /// <summary>
        /// Provides access to the "IsEnabled" state of this AddOn.
        /// </summary>
        public static class IsEnabledHelper
        {
            /// <summary>
            /// This method is used for certain UX and USX states or commands in order to only have access when the AddOn is enabled.
            /// </summary>
            /// <returns>true if enabled, false otherwise</returns>
            public static bool CheckIsEnabled()
            {
                // Returns false when no add-on setting implements IProcessLayerAddOnSetting, for
                // example before composition.
                var setting = IoC.GetAll<IAddOnSetting>().FirstOrDefault(x => x is IProcessLayerAddOnSetting);
                return setting != null && setting.IsEnabled;
            }
        }
    }
}
