// Stand-in for the 3D host ribbon (part of the host program, not available here): only the members this code calls.
using System;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>One entry of a ribbon drop-down menu; a toggle entry reads and writes its state through the two delegates.</summary>
    public class MenuItemBase : PropertyChangedBase
    {
        public MenuItemBase(string id, string text, string image, object owner)
        {
            Id = id;
            Text = text;
            Image = image;
            Owner = owner;
        }

        public string Id { get; }

        public string Text { get; }

        public string Image { get; }

        /// <summary>The command the entry belongs to.</summary>
        public object Owner { get; }

        public string ToolTipHeader { get; set; }

        public string ToolTipContent { get; set; }

        public bool IsToggleButton { get; set; }

        public Func<bool> GetToggleState { get; set; }

        public Action<bool> SetToggleState { get; set; }

        /// <summary>The toggle state, read and written through the delegates.</summary>
        public bool IsChecked
        {
            get => GetToggleState?.Invoke() ?? false;
            set
            {
                SetToggleState?.Invoke(value);
                NotifyOfPropertyChange(nameof(IsChecked));
            }
        }
    }
}
