// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public class AddOnHelper
    {
        public static AddOnHelper Self { get; } = new AddOnHelper();

        public event EventHandler AddOnStateChanged;

        public void RaiseAddOnStateChanged(IAddOnSetting addOnSetting)
        {
            AddOnStateChanged?.Invoke(addOnSetting, EventArgs.Empty);
        }
    }
}
