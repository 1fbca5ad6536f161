using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Non-generic base of all property grid wrappers, so the grid can find the wrapped object.
    /// </summary>
    public abstract class WrapperBase
    {
        /// <summary>
        /// The wrapped object.
        /// </summary>
        [Browsable(false)]
        public abstract object OriginalObj { get; }
    }
}
