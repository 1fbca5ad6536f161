// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class TreeNodeEx
    {
        private string icon;
        private string expandedIcon;

        /// <summary>Whether the node may be moved by drag and drop within its parent.</summary>
        public bool AllowsNodeReorder { get; set; } = true;

        /// <summary>Whether the user may remove the node.</summary>
        public virtual bool IsRemovable { get; set; } = true;

        /// <summary>Whether the node's children are made only when it is expanded.</summary>
        public bool IsLazy { get; set; }

        /// <summary>Name of the icon shown for the node.</summary>
        public virtual string Icon
        {
            get => icon;
            set
            {
                icon = value;
                RaisePropertyChanged(nameof(Icon));
            }
        }

        /// <summary>Name of the icon shown while the node is expanded (the icon when none is set).</summary>
        public string ExpandedIcon
        {
            get => expandedIcon ?? icon;
            set
            {
                expandedIcon = value;
                RaisePropertyChanged(nameof(ExpandedIcon));
            }
        }
    }
}
