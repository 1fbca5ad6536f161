using BelneVel.Common.ResourceAccess;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// interface for all viewmodels in the mvvm-pattern of the DiagramControl
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// the view of this viewmodel
        /// </summary>
        IView View { get; set; }

        /// <summary>
        /// the parent viewmodel of this viewmodel (should be null for root)
        /// </summary>
        IViewModel Parent { get; }

        /// <summary>
        /// the root view model of the diagram control
        /// </summary>
        IViewModel Root { get; }

        /// <summary>
        /// Resource accessor.
        /// </summary>
        IIndexedResourceAccessor Resources { get; set; }
    }
}
