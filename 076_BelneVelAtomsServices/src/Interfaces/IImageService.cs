namespace BelneVel.AtomsServices.Interfaces
{
    using System.Drawing;
    using Syritia.ObjectStore.Model;

    using global::BelneVel.Atoms;

    /// <summary>
    /// Defines a service that provides required images based on domain objects.
    /// </summary>
    public interface IImageService
    {
        #region Methods

        /// <summary>
        /// Creates an <see cref="Icon"/> for the given file extension.
        /// </summary>
        /// <param name="extension"> The file extension.</param>
        /// <returns> The icon for the file extension.</returns>
        Icon GetIconForFileExtension(string extension);


        /// <summary>
        /// Creates an <see cref="Icon"/> for the given file name.
        /// </summary>
        /// <param name="name"> The file name.</param>
        /// <returns> The icon for the file name.</returns>
        Icon GetIconForFile(string name);

        #endregion
    }
}
