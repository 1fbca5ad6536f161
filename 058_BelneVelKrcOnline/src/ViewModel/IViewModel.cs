using BelneVel.Common.ResourceAccess;

namespace BelneVel.KrcOnline.ViewModel
{
    /// <summary>
    /// This interface supports the "view model" aspect (as in model view viewmodel) of
    /// this library, it has nothing to do with the feature called ViewModel of the online library
    /// this library was derived from.
    /// </summary>
    /// <remarks>
    /// Classes implementing this interface can be instantiated by the <see cref="ViewModelService"/>, which
    /// allows binding of this view model with a view element when they implement also the interface <see cref="IView"/>.
    /// 
    /// Essential features are that a view can <see cref="IViewModel.View"/>-bind to this model, and vice versa, the model 
    /// can bind to view, too.
    /// The same instance of an <see cref="IViewModel"/> can be bound to several views at the same time where there is a single
    /// global view bound as default.
    /// 
    /// Various <see cref="IViewModel"/> instances can be aggregated in a hierarchical manner, in their <see cref="IViewModel.Parent"/>/child
    /// bindings.
    /// 
    /// Binding and resolving is always always from outside to the view model (prolly "inside").
    /// 
    /// </remarks>
    public interface IViewModel
    {
        /// <summary>
        /// Get or set the default view for this model.
        /// </summary>
        IView View { get; set; }

        /// <summary>
        /// Accessor to provide access to resources from within the view model.
        /// </summary>
        IIndexedResourceAccessor Resources { get; set; }

        /// <summary>
        /// Gets the parent object in the hierarchy, or null if there is none.
        /// </summary>
        IViewModel Parent { get; }

        /// <summary>
        /// Gets the root object in the hierarchy.
        /// If this object has no parent, the root is this instance; otherwise
        /// this property accesses the parent's root by recursion.
        /// </summary>
        IViewModel Root { get; }

    }
}
