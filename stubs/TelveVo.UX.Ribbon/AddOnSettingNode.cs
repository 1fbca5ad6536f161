// Stand-in for the 3D host ribbon UI API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.UX.Ribbon
{
    /// <summary>A node of the add-on settings tree of the options page.</summary>
    public class AddOnSettingNode
    {
        public AddOnSettingNode(AddOnSetting setting)
        {
            this.Setting = setting;
        }

        public AddOnSetting Setting { get; }

        public AddOnSettingNode Parent { get; set; }

        public ObservableCollection<AddOnSettingNode> ChildCollection { get; } = new ObservableCollection<AddOnSettingNode>();
    }
}
