/*
 * Disposable hub between the view model and a safety project. It exposes the project data, device
 * controller, repositories, parameter access and service providers. It also offers project
 * operations such as loading or creating, saving, importing, exporting, deleting and
 * disconnecting. Four events report connection loss, parameter value changes, saves and project
 * state changes. Several members are settable, including both repositories and the project
 * directory resource, so implementations hold state that callers may replace.
 */
using System;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyConfigMediator : IDisposable
    {
        event EventHandler<EventArgs> ConnectionLost;

        event EventHandler<EventArgs> ParameterValueChanged;

        event EventHandler<EventArgs> ProjectSaved;

        event EventHandler<EventArgs> ProjectStateChanged;

        bool AllowSilentProjectUpdate { get; }

        IAtomsServices AtomsServices { get; }

        bool Connected { get; }

        ISafetyConfigData Data { get; }

        IDeviceController DeviceController { get; }

        IDeviceDescriptionRepository DeviceDescriptionRepository { get; }

        bool ExistsProjectInObjectStore { get; }

        uint ExpectedSafePlcRevision { get; set; }

        bool IsProjectUpdateNeeded { get; }

        IMadaServicesFactory MadaServicesFactory { get; }

        IParameterAccess ParameterAccess { get; }

        IDirectoryResource ProjectDirectoryResource { get; set; }

        SafetyDevice SafetyControl { get; }

        IServiceProvider ServiceProvider { get; }

        bool ValuesChanged { get; set;}

        bool ValuesReadOnly { get; set; }

        IDevUsersettingsRepository ParameterInfoRepository { get; set; }

        IParameterValueRepository ParameterValueRepository { get; set; }

        void Close();

        void CreateSdioParamFile(string fileName);

        void CreateXmlExport(string fileName);

        void DeleteProjectInRepository();

        void DisconnectFromProject();

        void ExportChecksumFile(string filePath);

        void ExportSafetyProjectToZip(string filePath);

        /// <summary>
        /// Returns an IDirectoryResource, the same type as the settable ProjectDirectoryResource.
        /// </summary>
        IDirectoryResource ExtractMada();

        /// <summary>
        /// Both ids carry CanBeZero, so zero is a valid argument for either.
        /// </summary>
        uint GetProjectDeviceRevision([CanBeZero] uint vendorId, [CanBeZero] uint productId);

        void ImportSafetyProject(string filePath);

        void InitDevDescriptionRepository();

        void InitParameterAccess();

        bool LoadExistingOrCreateNewSafeGridProject();

        void LoadSafetyConfigData();

        /// <summary>
        /// Takes an id and the new value as object, while the ParameterValueChanged event itself
        /// carries plain EventArgs.
        /// </summary>
        void RaiseParameterValueChanged(string safeGridId, object changedValue);

        void Save();

        /// <summary>
        /// Unlike the parameterless InitParameterAccess, this takes the SafetyDevice to use, the
        /// same type the SafetyControl property returns.
        /// </summary>
        void SetParameterAccess(SafetyDevice device);

        void UpdateCulture();

        void LoadSafetyControlParameterFile();
    }
}
