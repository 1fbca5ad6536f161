using System;
using System.IO;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Model;
using BelneVel.Common.ResourceAccess;

using Syritia.Archive;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
    /// <summary>
    /// Provides the view model of ProConOs.
    /// </summary>
    public interface IProConOsEditorViewModel : IDisposable
    {
        /// <summary>
        /// Gets the device controller.
        /// </summary>
        /// <value>The device controller.</value>
        IDeviceController DeviceController { get; }

        /// <summary>
        /// Gets the exemptask.
        /// </summary>
        /// <value>The exemptask.</value>
        IEnumValueData<string> ExempTask { get; }

        /// <summary>
        /// Gets the Exemptaskmaxcpuload.
        /// </summary>
        /// <value>The Exemptaskmaxcpuload.</value>
        ITypedValueData<uint> ExempTaskMaxCpuLoad { get; }

        /// <summary>
        /// Gets the file access root path.
        /// </summary>
        /// <value>The file access root path.</value>
        ITypedValueData<string> FileAccessRootPath { get; }

        /// <summary>
        /// Gets a value indicating whether [mp standalone].
        /// </summary>
        /// <value><c>true</c> if [mp standalone]; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> MPStandalone { get; }

        /// <summary>
        /// Gets the max num connections.
        /// </summary>
        /// <value>The max num connections.</value>
        ITypedValueData<uint> MaxNumConnections { get; }

        /// <summary>
        /// Gets the size of the max user data.
        /// </summary>
        /// <value>The size of the max user data.</value>
        ITypedValueData<uint> MaxUserDataSize { get; }

        /// <summary>
        /// Gets a value indicating whether [proceed on driver not available].
        /// </summary>
        /// <value><c>true</c> if [proceed on driver not available]; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> ProceedOnDriverNotAvailable { get; }

        /// <summary>
        /// Gets the size of the program.
        /// </summary>
        /// <value>The size of the program.</value>
        ITypedValueData<uint> ProgramSize { get; }

        /// <summary>
        /// Gets the include firmware libraries
        /// </summary>
        /// <value>
        ///     <c>true</c> if IncludeFirmwareLibraries; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> ProjectIncludeFirmwareLibraries { get; }

        /// <summary>
        /// Gets the include user libraries
        /// </summary>
        /// <value>
        ///     <c>true</c> if IncludeUserLibraries; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> ProjectIncludeUserLibraries { get; }

        /// <summary>
        /// Gets a value indicating whether [reload boot file at reconfig].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [reload boot file at reconfig]; otherwise, <c>false</c>.
        /// </value>
        ITypedValueData<bool> ReloadBootFileAtReconfig { get; }

        /// <summary>
        /// Gets the <see cref="IIndexedResourceAccessor"/> providing DCI based access to the Resources storage.
        /// </summary>
        IIndexedResourceAccessor Resources { get; }

        /// <summary>
        /// Gets a value indicating whether [save retains at controlled stop].
        /// </summary>
        /// <value><c>true</c> if [save retains at controlled stop]; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> RetainAutoArchive { get; }

        /// <summary>
        /// Gets a value indicating whether [delete retain data after loading].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [RetainDeleteDataAfterLoading]; otherwise, <c>false</c>.
        /// </value>
        ITypedValueData<bool> RetainDeleteDataAfterLoading { get; }

        /// <summary>
        /// Gets the retain size.
        /// </summary>
        /// <value>The retain size.</value>
        ITypedValueData<uint> RetainSize { get; }

        /// <summary>
        /// Gets a value indicating whether [perform warm start check].
        /// </summary>
        /// <value><c>true</c> if [perform warm start check]; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> RetainWarmStartCheck { get; }

        /// <summary>
        /// Gets the name of the signal file read.
        /// </summary>
        ITypedValueData<string> SignalFileRead { get; }

        /// <summary>
        /// Gets the <see cref="UnitResourceAccessor"/> providing DCI based access to the
        /// UnitResources storage.
        /// </summary>
        UnitResourceAccessor UnitResources { get; }

        /// <summary>
        /// Gets a value indicating whether [safe at controlled stop].
        /// </summary>
        /// <value><c>true</c> if [safe at controlled stop]; otherwise, <c>false</c>.</value>
        ITypedValueData<bool> WriteTsmOnStop { get; }

        /// <summary>
        /// Gets a value indicating the name of the signal file configuration.
        /// </summary>
        ITypedValueData<string> SignalFileConfName { get; }

        /// <summary>
        /// Gets a value indicating the name of the signal file measurement.
        /// </summary>
        ITypedValueData<string> SignalFileMachName { get; }

        /// <summary>
        /// Performs the plausibility.
        /// </summary>
        /// <returns>
        /// returns true when all Data are correct otherwise it returns false
        /// </returns>
        bool CheckPlausibility();

        /// <summary>
        /// Checks if the file ProConOsNco exists in the controller.
        /// </summary>
        /// <returns>If the file exists in the controller true.</returns>
        bool FileProConOsNcoExistsInController();

        /// <summary>
        /// Returns a <see cref="IArchiveFile" />.
        /// </summary>
        /// <returns>The ProConOsNco file.</returns>
        IArchiveFile GetArquivedFileProConOsNco();

        /// <summary>
        /// Provides a xml-document containing all information gathered by the ProConOs NCo-Editor.
        /// </summary>
        /// <returns>ExternalFileManifest with content of ProConOs NCo file as string.</returns>
        ExternalFileManifest GetProConOsNcoXmlManifest();

        /// <summary>
        /// Sets up a ProConOsNco configuration file as an ExternalFileManifest from UI data.
        /// </summary>
        /// <returns>
        /// returns an Externalfile manifest with the new configuration data
        /// </returns>
        ExternalFileManifest GetProConOsXmlManifest();

        /// <summary>
        /// Writes a ProConOsNco file.
        /// </summary>
        /// <param name="fromStream">stream to read file from</param>
        /// <param name="toStream">stream to write file to</param>
        void WriteProConOsNcoXmlFileFromController(Stream fromStream, Stream toStream);

        /// <summary>
        /// Creates an xml-document for ProConOs.
        /// </summary>
        /// <param name="stream">The stream.</param>
        void WriteProConOsXml(Stream stream);
    }
}
