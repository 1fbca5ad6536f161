// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Windows.Input;

namespace TelveVo.Create3D
{
    public partial class HelperViewport
    {
        /// <summary>The host's handler of modifier key changes in the viewport.</summary>
        public static Action<KeyEventArgs> OnModifierChange;
    }
}
