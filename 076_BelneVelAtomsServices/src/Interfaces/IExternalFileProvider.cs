namespace BelneVel.AtomsServices.Interfaces
{
    using Syritia.Archive;

    using BelneVel.Atoms.Device;

    using System.IO;
    using System.Xml.Linq;

    /// <summary>
    /// Reads and creates files stored per controller; most getters document null when no file is
    /// found.
    /// </summary>
    public interface IExternalFileProvider
    {

        void CreateFileWithDefaultContent(
            IDeviceController controller,
            string externalFilePath,
            Stream defaultContent,
            ExternalFileAdditionType additionType);

        /// <summary>
        /// GetXmlModel returns null for both missing and unreadable files; this call tells the two
        /// cases apart.
        /// </summary>
        bool FileExists(IDeviceController controller, string filePath);

        /// <summary>
        /// Returns the innovis resource platform file as <see cref="IArchiveFile"/> or null, if not
        /// file was found.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="targetFile">The target file.</param>
        /// <returns></returns>
        IArchiveFile GetArchiveFile(IDeviceController controller, string targetFile);

        /// <summary>
        /// Returns the <see cref="IExternalFile"/> for the given path on the given <see cref="IDeviceController"/>.
        /// </summary>
        IExternalFile GetExternalFile(IDeviceController controller, string targetFile);

        /// <summary>
        /// Returns the innovis resource platform files as string or null, if no
        /// file was found.
        /// </summary>
        string GetFileContent(
            IDeviceController controller,
            string targetFile);

        /// <summary>
        /// Returns the file as <see cref="XDocument" /> or null, when no file was found.
        /// </summary>
        /// <param name="controller"> The controller.</param>
        /// <param name="targetFile"> The target file.</param>
        /// <param name="settings">The reader settings that are to be used. Default is <see langword="null" />.</param>
        /// <returns></returns>
        XDocument GetXmlDocument(
            IDeviceController controller,
            string targetFile,
            System.Xml.XmlReaderSettings settings = null);

        /// <summary>
        /// Returns the xml file as a model or null. If no file is found or
        /// the model could not be read a null is returned.
        /// </summary>
        /// <typeparam name="T"> The expected model type.</typeparam>
        /// <param name="controller"> The controller.</param>
        /// <param name="targetFile"> The target file.</param>
        /// <returns></returns>
        T GetXmlModel<T>(
            IDeviceController controller,
            string targetFile) where T : class;
    }
}
