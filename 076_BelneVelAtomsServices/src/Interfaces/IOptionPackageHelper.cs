namespace BelneVel.AtomsServices.Interfaces
{
    using Atoms.Device;

    /// <summary>
    /// Defines methods to add/remove option packages from a controller.
    /// </summary>
    public interface IOptionPackageHelper
    {
        #region methods

        /// <summary>
        /// Returns the name of an option package defining the given option.
        /// </summary>
        /// <param name="optionDescription"> The option description.</param>
        /// <returns></returns>
        string GetOptionPackage(IOptionDescription optionDescription);
        #endregion
    }
}
