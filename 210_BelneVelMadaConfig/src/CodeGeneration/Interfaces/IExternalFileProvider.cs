/*
 * Reads files by target path, either as an instance of a requested class type or as an XDocument,
 * using the device controller and object store set on its properties. Save calls return an
 * IBuildResult; the overloads differ in taking an XDocument or an object, an addition type and a
 * success flag.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using System.Xml.Linq;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    /// <summary>
    /// Lädt Dateien, die außerhalb des EoD Baums liegen
    /// </summary>
    public interface IExternalFileProvider
    {
        IDeviceController DeviceController { get; set; }

        IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// The class constraint limits T to reference types.
        /// </summary>
        T ReadExternalFile<T>(string targetFile) where T : class;

        XDocument GetXmlDocument(string targetFile);

        IBuildResult SaveExternalFile(XDocument xmlDocument, string targetFile, ExternalFileAdditionType additionType, bool succeeded);

        IBuildResult SaveExternalFile(object fileClass, string targetFile, ExternalFileAdditionType additionType);

        IBuildResult SaveToNewExternalFile(object fileClass, string targetFile);

        IBuildResult SaveToNewExternalFile(object fileClass, string targetFile, ExternalFileAdditionType additionType);

        bool FileExists(string filePath);
    }
}
