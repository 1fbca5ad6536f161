using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// Represents a generic class for an item on the layouted area. The mediator between kukavarproxy
    /// and layouted area.
    /// </summary>
    public abstract class AreaItem : PropertyChangedNotifier
    {
        /// <summary>
        /// Base for the items placed in the nine cells of a layer.
        /// </summary>
        protected AreaItem()
        {
        }
    }
}
