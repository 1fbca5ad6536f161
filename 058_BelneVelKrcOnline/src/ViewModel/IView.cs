namespace BelneVel.KrcOnline.ViewModel
{

    /// <summary>
    /// Use this interface for view instances that need a data context to be set.
    /// </summary>
    /// <remarks>
    /// This is is a definition of the minimal set.
    /// There are additonal properties/features in "real" views, that go beyond this method,
    /// anyway this might look a little asymmetric, as the interface <see cref="IViewModel"/>
    /// does contain two more properties.
    /// </remarks>
    public interface IView
    {
        /// <summary>
        /// Get or set the bound instance of the view model.
        /// </summary>
        IViewModel Model { get; set; }
    }
}
