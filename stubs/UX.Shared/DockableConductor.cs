// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's view model of a dockable pane showing one item at a time.</summary>
    public class DockableConductor<T> : PropertyChangedBase
        where T : class
    {
        private T activeItem;

        public T ActiveItem
        {
            get => activeItem;
            set
            {
                activeItem = value;
                NotifyOfPropertyChange(nameof(ActiveItem));
            }
        }
    }
}
