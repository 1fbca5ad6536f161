namespace LanviTix.Utils.DependencyAwareAddOn
{
    /// <summary>
    /// Interface that indicates that a certain functionality can be hidden
    /// depending on the activation state of an add-on.
    /// </summary>
    public interface IDependencyAwareAddOn
    {
        #region Public Properties

        /// <summary>
        /// Gets a value that indicates if an add-on is activated.
        /// </summary>
        bool AddOnIsActive { get; }

        /// <summary>
        /// Gets the package id of the corresponding add-on package.
        /// </summary>
        string OptionPackageId { get; }

        #endregion Public Properties
    }
}
