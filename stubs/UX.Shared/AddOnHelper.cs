// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public class AddOnHelper
    {
        public static AddOnHelper Self { get; } = new AddOnHelper();

        public event EventHandler AddOnStateChanged;

        /// <summary>The nodes of the add-on settings tree of the options page.</summary>
        public IList<object> AddOnSettingNodes { get; } = new List<object>();

        public void RaiseAddOnStateChanged(IAddOnSetting addOnSetting)
        {
            AddOnStateChanged?.Invoke(addOnSetting, EventArgs.Empty);
        }
    }
}
