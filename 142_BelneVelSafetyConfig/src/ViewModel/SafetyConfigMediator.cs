/*
 * Manages one safety-controller configuration project kept in the object store under the
 * "SafetyConfig" tool folder, which holds two files: serialized SafetyConfigData metadata and a
 * safe-grid parameter file. Work on the safe-grid file happens on a copy in
 * ProjectDirectoryResource, reached through SafeGridMediator, and parameter values are read and
 * written through ParameterAccess. A session first creates or loads the project
 * (LoadExistingOrCreateNewSafeGridProject or InitParameterAccess), which connects the safe grid
 * and builds ParameterAccess; Save then writes the parameter values, the safe-grid file and
 * refreshed metadata back. Zip import and export, XML and binary parameter exports, and MADA file
 * extraction from the device controller sit beside this core flow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Common.SafeGridAdaptation;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.ViewModel.Export;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// Shared state across calls: the loaded metadata in data, the Connected flag,
    /// ExistsProjectInObjectStore, and ParameterAccess, which is null until SetParameterAccess runs
    /// and again after DisconnectFromProject or Close.
    /// </summary>
    public class SafetyConfigMediator : ISafetyConfigMediator, IDisposable
    {
        private readonly ISafetyApplicationEnvironment safetyApplicationEnvironment;
        /// <summary>
        /// Metadata deserialized from the object store or created for a new project; the Data
        /// property exposes it through the interface.
        /// </summary>
        private SafetyConfigData data;
        private SafetyDevice olderDevice;
        /// <summary>
        /// Backing field for ValuesChanged; only the property setter should change it so events and
        /// the solution dirty flag stay in step.
        /// </summary>
        private bool valuesChanged;

        /// <summary>
        /// Rejects every null dependency with ArgumentNullException, stores them, then
        /// InitObjectStoreAccess resolves services and checks for an open solution, so construction
        /// itself can throw when no solution is open. expectedSafePlcRevision is the
        /// device-description revision used to build the safety device and the highest project
        /// revision that may be opened or imported.
        /// </summary>
        public SafetyConfigMediator(IDirectoryResource projectDirectoryResource, ISafeGridMediator safeGridMediator, ISafetyApplicationEnvironment safetyApplicationEnvironment, IServiceProvider serviceProvider, IDeviceController deviceController, uint expectedSafePlcRevision, IDevUsersettingsRepository parameterInfoRepository, IParameterValueRepository parameterValueRepository)
        {
            if (projectDirectoryResource == null)
            {
                throw new ArgumentNullException("projectDirectoryResource");
            }
            if (safeGridMediator == null)
            {
                throw new ArgumentNullException("safeGridMediator");
            }
            if (safetyApplicationEnvironment == null)
            {
                throw new ArgumentNullException("safetyApplicationEnvironment");
            }
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (parameterInfoRepository == null)
            {
                throw new ArgumentNullException("parameterInfoRepository");
            }

            if (parameterValueRepository == null)
            {
                throw new ArgumentNullException("parameterValueRepository");
            }

            ProjectDirectoryResource = projectDirectoryResource;
            SafeGridMediator = safeGridMediator;
            this.safetyApplicationEnvironment = safetyApplicationEnvironment;
            ServiceProvider = serviceProvider;
            ParameterInfoRepository = parameterInfoRepository;
            ParameterValueRepository = parameterValueRepository;
            DeviceController = deviceController;
            ExpectedSafePlcRevision = expectedSafePlcRevision;
            // Must run after DeviceController is assigned, because it uses it to decide whether a
            // project already exists.
            InitObjectStoreAccess();
        }

        /// <summary>
        /// The finalizer disposes only the project directory resource, the same work Dispose(true)
        /// does.
        /// </summary>
        ~SafetyConfigMediator()
        {
            Dispose(false);
        }

        public event EventHandler<EventArgs> ConnectionLost;
        public event EventHandler<EventArgs> ParameterValueChanged;
        public event EventHandler<EventArgs> ProjectSaved;
        public event EventHandler<EventArgs> ProjectStateChanged;

        /// <summary>
        /// The directory part of filePath is validated first; the checksum document combines the
        /// controller firmware version with the activation code and worksheet CRC from the loaded
        /// metadata, so Data must be loaded.
        /// </summary>
        public void ExportChecksumFile(string filePath)
        {
            SCHelpers.CheckDirParam(Path.GetDirectoryName(filePath), "filePath");
            new ChecksumExport(new Version(DeviceController.FirmwareVersion), new ActivationCode(Data.ActivationCode), new WorksheetCrc(Data.WorksheetCrc)).Xml.Save(filePath);
        }

        /// <summary>
        /// True only when the project's revision is older than the device description's, both share
        /// a major part of at least 6, and the project's minor part is lower. Example: project
        /// 0x00060002 and device 0x00060005 give majors 6 and 6 and minors 2 &lt; 5, so true;
        /// project 0x00050002 against device 0x00060000 fails the major test and yields false.
        /// </summary>
        public bool AllowSilentProjectUpdate
        {
            [ExcludeFromAutomaticTest]
            get
            {
                if (Data == null)
                {
                    throw new InvalidOperationException("No SafetyConfigData loaded!");
                }
                SafetyDevice safetyControlDevice = GetSafetyControlDevice(ExpectedSafePlcRevision);
                uint revision = safetyControlDevice.Description.Revision;
                if (Data.DevDescrRevision < revision)
                {
                    // The upper 16 bits are taken as the major part and the lower 16 bits as the
                    // minor part.
                    uint projectMajor = (Data.DevDescrRevision & 0xFFFF0000u) >> 16;
                    uint projectMinor = Data.DevDescrRevision & 0xFFFFu;
                    uint deviceMajor = (revision & 0xFFFF0000u) >> 16;
                    uint deviceMinor = revision & 0xFFFFu;
                    if (projectMajor >= 6 && projectMajor == deviceMajor)
                    {
                        return projectMinor < deviceMinor;
                    }
                }
                return false;
            }
        }

        public IAtomsServices AtomsServices { get; private set; }

        public bool Connected { get; private set; }

        /// <summary>
        /// The setter casts to the concrete SafetyConfigData, so assigning another
        /// ISafetyConfigData implementation throws InvalidCastException.
        /// </summary>
        public ISafetyConfigData Data
        {
            get => data;
            protected set => data = (SafetyConfigData)value;
        }

        public virtual IDeviceController DeviceController { get; }

        public IDeviceDescriptionRepository DeviceDescriptionRepository { get; protected set; }

        public bool ExistsProjectInObjectStore { get; private set; }

        public uint ExpectedSafePlcRevision { get; set; }

        /// <summary>
        /// Compares the stored project revision with the revision of the device description for
        /// ExpectedSafePlcRevision; any older project counts as needing an update, unlike
        /// AllowSilentProjectUpdate, which also checks the major and minor parts.
        /// </summary>
        public bool IsProjectUpdateNeeded
        {
            [ExcludeFromAutomaticTest]
            get
            {
                if (Data == null)
                {
                    throw new InvalidOperationException("No SafetyConfigData loaded!");
                }
                SafetyDevice safetyControlDevice = GetSafetyControlDevice(ExpectedSafePlcRevision);
                uint revision = safetyControlDevice.Description.Revision;
                return Data.DevDescrRevision < revision;
            }
        }

        /// <summary>
        /// Resolved on every access rather than cached.
        /// </summary>
        public IMadaServicesFactory MadaServicesFactory => ServiceProvider?.GetService<IMadaServicesFactory>();

        protected IObjectStore ObjectStore { get; set; }

        public IParameterAccess ParameterAccess { get; set; }

        public IDirectoryResource ProjectDirectoryResource { get; set; }

        protected ISafeGridMediator SafeGridMediator { get; set; }

        public SafetyDevice SafetyControl { get; protected set; }

        public IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// ProjectStateChanged fires only on a real transition. Setting true also marks the open
        /// solution dirty if it is not already; setting false leaves the solution's dirty flag as
        /// it is.
        /// </summary>
        public bool ValuesChanged
        {
            get
            {
                return valuesChanged;
            }

            set
            {
                if (value != valuesChanged)
                {
                    valuesChanged = value;
                    ProjectStateChanged?.Invoke(this, new EventArgs());
                }

                if (valuesChanged && ObjectStore != null && valuesChanged != ObjectStore.Solution.IsDirty)
                {
                    ObjectStore.Solution.IsDirty = true;
                }
            }
        }

        public IDevUsersettingsRepository ParameterInfoRepository { get; set; }
        public IParameterValueRepository ParameterValueRepository { get; set; }
        public bool ValuesReadOnly { get; set; }

        /// <summary>
        /// Static check usable without a mediator instance; both arguments must be non-null.
        /// </summary>
        public static bool ContainsProject(IObjectStore objectStore, IDeviceController deviceController)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            return ProjectExistInObjectStore(deviceController, objectStore);
        }

        /// <summary>
        /// Unlike DisconnectFromProject, this also deletes the working safe-grid copy in the
        /// project directory.
        /// </summary>
        public virtual void Close()
        {
            using (SCHelpers.CreateBracket("Close safety config mediator"))
            {
                Connected = false;
                ParameterAccess = null;
                DeleteSafeGridFileFromProjectDir();
            }
        }

        /// <summary>
        /// Serializes every current parameter value, the revision derived from the device
        /// controller and the activation code from Data into a binary file; ParameterAccess and
        /// Data must both be set.
        /// </summary>
        public virtual void CreateSdioParamFile(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName.Length == 0)
            {
                throw new ArgumentException("Argument 'fileName' must not be empty!");
            }
            IList<IParameterValue> all = ParameterAccess.GetAll();
            SctlParaRoot root = SctlParaRootFactory.Create(GetCurrentRevisionFromProject(), all, Data.ActivationCode);
            BinarySerializerHelper.Serialize(fileName, root);
        }

        /// <summary>
        /// Writes one Group element per parameter group of the connected device description and one
        /// Parameter element per parameter, with values formatted in the invariant culture. When a
        /// value is null the Type attribute is omitted and Convert.ToString yields an empty Value
        /// element.
        /// </summary>
        public void CreateXmlExport(string fileName)
        {
            string path = fileName;
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = System.Text.Encoding.UTF8
            };
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartDocument(true);
                writer.WriteStartElement("SafeyConfig");
                // Requires ParameterAccess to be set; the revision written is that of the device
                // it was built for, not necessarily Data.DevDescrRevision.
                writer.WriteAttributeString("Revision", ParameterAccess.ParentDevice.Description.Revision.ToString(CultureInfo.InvariantCulture));
                foreach (Group paramGroup in ParameterAccess.ParentDevice.Description.ParamGroups)
                {
                    writer.WriteStartElement("Group");
                    writer.WriteAttributeString("Id", paramGroup.Id);
                    foreach (IParameterInfo parameter in paramGroup.Parameters)
                    {
                        object parameterValue = ParameterAccess.GetParameterValue<object>(parameter.Id);
                        writer.WriteStartElement("Parameter");
                        writer.WriteAttributeString("Id", parameter.Id);
                        writer.WriteAttributeString("Name", parameter.Name);
                        if (parameterValue != null)
                        {
                            writer.WriteAttributeString("Type", parameterValue.GetType().Name);
                        }
                        writer.WriteAttributeString("Unit", parameter.Unit);
                        writer.WriteAttributeString("Tag", parameter.Tag);
                        writer.WriteAttributeString("DefaultValue", Convert.ToString(parameter.DefaultValue, CultureInfo.InvariantCulture));
                        WriteParameterSpecificAttributes(writer, parameter);
                        writer.WriteElementString("Value", Convert.ToString(parameterValue, CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Removes both project files and the controller's "SafetyConfig" property in one
        /// transaction. StartTransactionIf returns whether this call opened the transaction, and
        /// that flag is passed to commit and rollback so an outer transaction is left for its owner
        /// to finish.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void DeleteProjectInRepository()
        {
            bool transactionStarted = ObjectStore.CurrentTransactionDomain.StartTransactionIf("DeleteSafety");
            try
            {
                IArchiveFolder archiveFolder = GetRepository();
                if (archiveFolder.FileExists(SafetyConfigConstants.SafetyConfigDataFileName))
                {
                    archiveFolder.GetFile(SafetyConfigConstants.SafetyConfigDataFileName).Remove();
                }
                if (archiveFolder.FileExists(SafetyConfigConstants.SafeGridFileName))
                {
                    archiveFolder.GetFile(SafetyConfigConstants.SafeGridFileName).Remove();
                }
                DeviceController.DeleteProperty("SafetyConfig");
                ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
            }
            catch (Exception)
            {
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
                throw;
            }
        }

        public virtual void DisconnectFromProject()
        {
            Connected = false;
            ParameterAccess = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copies both project files from the object store into a package at filePath. OpenOrCreate
        /// keeps an existing archive and replaces only these two parts.
        /// </summary>
        public virtual void ExportSafetyProjectToZip(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
            if (!ExistsProjectInObjectStore)
            {
                throw new InvalidOperationException("No safety project in objectstore!");
            }
            using (Package package = Package.Open(filePath, FileMode.OpenOrCreate))
            {
                AddToPackage(package, SafetyConfigConstants.SafetyConfigDataFileName);
                AddToPackage(package, SafetyConfigConstants.SafeGridFileName);
            }
        }

        /// <summary>
        /// First copies every external file of the controller whose action parameter starts with
        /// "CONFIG:" or the MADA prefix into a new temporary directory. If at least one MADA file
        /// was copied, that directory is returned and the caller owns its disposal; otherwise it is
        /// disposed and the method falls back to the kinematic machines.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual IDirectoryResource ExtractMada()
        {
            TemporaryDirectoryResource temporaryDirectoryResource = new TemporaryDirectoryResource();
            try
            {
                bool madaFileCopied = false;
                string configDirectory = Path.Combine(temporaryDirectoryResource.DirectoryPath, "Config");
                string madaDirectory = Path.Combine(temporaryDirectoryResource.DirectoryPath, "R1");
                foreach (IExternalFile externalFile in DeviceController.ExternalFiles)
                {
                    string actionParameter = externalFile.Manifest.ActionParameter;
                    if (actionParameter.StartsWith("CONFIG:", StringComparison.OrdinalIgnoreCase))
                    {
                        IArchiveFile configArchiveFile = externalFile.GetArchiveFile(ObjectStore);
                        // Drops the first eight characters of the action parameter and places the
                        // rest under the Config subfolder.
                        FileInfo configFileInfo = new FileInfo(Path.Combine(configDirectory, actionParameter.Substring(8)));
                        if (configFileInfo.Directory != null && !configFileInfo.Directory.Exists)
                        {
                            configFileInfo.Directory.Create();
                        }
                        configArchiveFile.Copy(configFileInfo, false, false);
                    }
                    else if (actionParameter.StartsWith("KRC:\\R1\\MADA\\", StringComparison.OrdinalIgnoreCase))
                    {
                        madaFileCopied = true;
                        IArchiveFile madaArchiveFile = externalFile.GetArchiveFile(ObjectStore);
                        // The prefix "KRC:\R1\MADA\" is thirteen characters, so the remainder is a
                        // path relative to the R1 folder.
                        FileInfo madaFileInfo = new FileInfo(Path.Combine(madaDirectory, actionParameter.Substring(13)));
                        if (madaFileInfo.Directory != null && !madaFileInfo.Directory.Exists)
                        {
                            madaFileInfo.Directory.Create();
                        }
                        madaArchiveFile.Copy(madaFileInfo, false, false);
                    }
                }
                if (madaFileCopied)
                {
                    return temporaryDirectoryResource;
                }
                temporaryDirectoryResource.Dispose();
            }
            catch (Exception)
            {
                temporaryDirectoryResource.Dispose();
                throw;
            }
            // Fallback: only machines with more than three kinematic nodes are asked to extract. A
            // null directory ends the search with null at once; a version below 8 has its
            // directory deleted and the loop continues; the first version 8 or higher is returned
            // as a directory resource.
            foreach (IActiveDevice activeDevice in DeviceController.ActiveDevices)
            {
                if (activeDevice is IKinematicMachine kinematicMachine && kinematicMachine.KinematicNodes.Count > 3)
                {
                    string dataFileName;
                    Version version;
                    DirectoryInfo directoryInfo = kinematicMachine.ExtractMada(out dataFileName, out version);
                    if (directoryInfo == null)
                    {
                        return null;
                    }
                    if (version.Major < 8)
                    {
                        directoryInfo.Delete(true);
                    }
                    else
                    {
                        return new ManualDirectoryResource(directoryInfo.FullName);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the safe-grid file into the project directory, reads the device CRC stored in its
        /// worksheet, and returns the revision of the device description with that CRC, or 0 when
        /// none matches. Throws when no project exists in the object store.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual uint GetProjectDeviceRevision([CanBeZero] uint vendorId, [CanBeZero] uint productId)
        {
            if (DeviceDescriptionRepository == null)
            {
                InitDevDescriptionRepository();
            }
            if (!ExistsProjectInObjectStore)
            {
                throw new InvalidOperationException("No project available!");
            }
            LoadSafetyControlParameterFile();
            string path = Path.Combine(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName);
            uint deviceCrcFromWorksheet = SafeGridMediator.GetDeviceCrcFromWorksheet(path, false);
            return DeviceDescriptionRepository.GetDeviceByCrc(SafetyConfigConstants.LandaliaSettingsVendorId, 65534u, deviceCrcFromWorksheet)?.Revision ?? 0;
        }

        /// <summary>
        /// Reads the metadata inside the package first and refuses a revision above
        /// ExpectedSafePlcRevision; uint.MaxValue is let through, being the value the rest of this
        /// class treats as an unknown revision. A missing metadata part surfaces as
        /// FileNotFoundException.
        /// </summary>
        public virtual void ImportSafetyProject(string filePath)
        {
            using (Package package = Package.Open(filePath, FileMode.Open))
            {
                using (Stream streamFromPackage = GetStreamFromPackage(package, SafetyConfigConstants.SafetyConfigDataFileName))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(SafetyConfigData));
                    SafetyConfigData safetyConfigData = (SafetyConfigData)xmlSerializer.Deserialize(streamFromPackage);
                    if (safetyConfigData.DevDescrRevision != uint.MaxValue && safetyConfigData.DevDescrRevision > ExpectedSafePlcRevision)
                    {
                        SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, "Cannot import safety configuration with revision '{0}' since the (maximum) expected revision is '{1}'.", SCHelpers.ConvertToHexString(BitConverter.GetBytes(safetyConfigData.DevDescrRevision)), SCHelpers.ConvertToHexString(BitConverter.GetBytes(ExpectedSafePlcRevision)));
                        throw new SafetyConfigException("SafetyConfig", "WrongSafetyConfigRevisionForImport");
                    }
                }
                // The solution is marked dirty before the stores run; both files are then written,
                // and the project is confirmed present before the flag is set.
                ObjectStore.Solution.IsDirty = true;
                StoreFromPackage(package, SafetyConfigConstants.SafetyConfigDataFileName);
                StoreFromPackage(package, SafetyConfigConstants.SafeGridFileName);
                if (!ProjectExistInObjectStore(DeviceController, ObjectStore))
                {
                    throw new SafetyConfigException(SafetyConfigExceptionType.ImportSafetyProjectFailed);
                }
                ExistsProjectInObjectStore = true;
            }
        }

        /// <summary>
        /// Fetches a cached repository keyed by the environment's description directory and the
        /// current culture, so a culture change needs this call again (see UpdateCulture).
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void InitDevDescriptionRepository()
        {
            DeviceDescriptionRepository = DeviceDescriptionRepositoryCache.GetCachedRepository(safetyApplicationEnvironment.DeviceDescriptionBaseDirectory, CultureSwitch.CurrentCulture);
        }

        /// <summary>
        /// Builds the safety device for ExpectedSafePlcRevision, keeps it in SafetyControl and
        /// connects it to the stored project; the overload throws if no project exists yet.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void InitParameterAccess()
        {
            using (SCHelpers.CreateBracket("Init safety parameter access."))
            {
                SafetyControl = GetSafetyControlDevice(ExpectedSafePlcRevision);
                InitParameterAccess(SafetyControl);
            }
        }

        /// <summary>
        /// Returns true when a new project had to be created. For an existing project whose
        /// metadata has no known revision (uint.MaxValue), the revision is worked out from the
        /// safe-grid worksheet CRC and stored in Data.
        /// </summary>
        public bool LoadExistingOrCreateNewSafeGridProject()
        {
            InitDevDescriptionRepository();
            bool isNewProject = !ExistsProjectInObjectStore;
            if (isNewProject)
            {
                CreateNewProjectInRepository();
            }
            LoadSafetyConfigData();
            if (!isNewProject && Data.DevDescrRevision == uint.MaxValue)
            {
                Data.DevDescrRevision = GetProjectDeviceRevision(SafetyConfigConstants.LandaliaSettingsVendorId, 65534u);
            }
            return isNewProject;
        }

        /// <summary>
        /// Deserializes the metadata file from the "SafetyConfig" folder into data. A missing
        /// folder or file throws ProjectOpenFailed; deserialization errors are traced and rethrown
        /// unchanged.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void LoadSafetyConfigData()
        {
            using (SCHelpers.CreateBracket("Load safety config meta data '" + SafetyConfigConstants.SafetyConfigDataFileName + "' from objectstore"))
            {
                IArchiveFolder repository = GetRepository();
                if (repository == null || !repository.FileExists(SafetyConfigConstants.SafetyConfigDataFileName))
                {
                    SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, "No SafetyConfigData file found in repository though expected!");
                    throw new SafetyConfigException(SafetyConfigExceptionType.ProjectOpenFailed);
                }
                try
                {
                    using (Stream stream = repository.GetFile(SafetyConfigConstants.SafetyConfigDataFileName).OpenRead())
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(SafetyConfigData));
                        data = (SafetyConfigData)xmlSerializer.Deserialize(stream);
                        SCHelpers.TraceVerbose("Safety config meta data loaded.");
                    }
                }
                catch (Exception ex)
                {
                    SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Warning, "Could not load SafetyConfig data file from objectstore.");
                    SCHelpers.Trace.WriteException(ex, true);
                    throw;
                }
            }

            // An activation code of 0 is repaired from the safe-grid file: the file is copied to
            // the project directory, the safe grid is initialized if not yet connected, and the
            // code read from the file replaces the one in Data. The corrected value stays in
            // memory until metadata is next written.
            if (Data.ActivationCode == 0)
            {
                SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Warning, "ActivationCode in '" + SafetyConfigConstants.SafetyConfigDataFileName + "' file is '0'. Try to correct it now.");
                LoadSafetyControlParameterFile();
                if (!Connected)
                {
                    SafeGridMediator.Initialize(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName, Data.WorksheetCrc, GetSafetyControlDevice(ExpectedSafePlcRevision));
                }
                string path = Path.Combine(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName);
                Data.ActivationCode = SafeGridMediator.GetActivationCodeFromSgFile(path);
            }
        }

        /// <summary>
        /// Sets ValuesChanged first, so ProjectStateChanged and the solution dirty flag are updated
        /// before ParameterValueChanged listeners run.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void RaiseParameterValueChanged(string safeGridId, object changedValue)
        {
            ValuesChanged = true;
            ParameterValueChanged?.Invoke(this, new ParameterValueChangedEventArgs(safeGridId, changedValue));
        }

        /// <summary>
        /// Refuses to save when ParameterAccess has recorded an error, throwing SafetyViolation;
        /// otherwise delegates to the overridable InternalSave.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void Save()
        {
            if (ParameterAccess.ErrorOccurred)
            {
                SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, "An error occurred during parameter access. Save not possible!");
                throw new SafetyConfigException(SafetyConfigExceptionType.SafetyViolation);
            }
            InternalSave();
        }

        /// <summary>
        /// Rebuilds the parameter info and value repositories around the working safe-grid path and
        /// wraps them in a new ParameterPersistence bound to device. With a stored project the info
        /// comes from the file; otherwise it is created without a file, using the
        /// controller-derived revision and a byte of 20 when the controller language is "EN" or 7
        /// otherwise.
        /// </summary>
        public virtual void SetParameterAccess(SafetyDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            ParameterInfoRepositoryCreator parameterInfoRepositoryCreator = new ParameterInfoRepositoryCreator();
            string safeGridFilePath = Path.Combine(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName);
            if (ExistsProjectInObjectStore)
            {
                ParameterInfoRepository = parameterInfoRepositoryCreator.CreateFromFile(safeGridFilePath);
            }
            else
            {
                uint currentRevisionFromProject = GetCurrentRevisionFromProject();
                ParameterInfoRepository = parameterInfoRepositoryCreator.CreateWithoutFile(safeGridFilePath, currentRevisionFromProject, Convert.ToByte((DeviceController.Language == "EN") ? 20 : 7));
            }
            // The cast requires the creator to return the concrete ParameterValueRepository; any
            // other implementation throws InvalidCastException.
            ParameterValueRepository = (ParameterValueRepository)ParameterValueRepositoryCreator.CreateParameterValueRepository(safeGridFilePath, ParameterInfoRepository);
            ParameterAccess = new ParameterPersistence(this, device, ParameterInfoRepository, ParameterValueRepository);
        }

        /// <summary>
        /// Reloads the description repository for the current culture, rebuilds the safety device
        /// and parameter access, reloads parameters, then refreshes culture-dependent change-log
        /// entries. Data is checked only after the parameter rebuild, so that part runs even when
        /// no metadata is loaded.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void UpdateCulture()
        {
            InitDevDescriptionRepository();
            SafetyControl = GetSafetyControlDevice(ExpectedSafePlcRevision);
            SetParameterAccess(SafetyControl);
            ParameterAccess.ReloadParameters();
            if (Data == null)
            {
                throw new InvalidOperationException("No SafetyConfigData loaded!");
            }
            Data.ChangeLog.UpdateCultureDependentEntries();
        }

        /// <summary>
        /// Replaces the working copy of the safe-grid file in the project directory with the one in
        /// the object store.
        /// </summary>
        public void LoadSafetyControlParameterFile()
        {
            string fileName = SafetyConfigConstants.SafeGridFileName;
            CopyArchiveFileToProjectDir(GetRepository(), fileName, fileName);
        }

        protected void OnWorksheetChanged(object sender, EventArgs args)
        {
            ValuesChanged = true;
        }

        /// <summary>
        /// Both the Dispose() path and the finalizer dispose the project directory resource;
        /// disposing is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ProjectDirectoryResource?.Dispose();
        }

        /// <summary>
        /// Resolves IAtomsServices and IObjectStore from the service provider, throwing
        /// ServiceNotFoundException for either one missing, and refuses to continue without an open
        /// solution. It ends by caching whether a project already exists.
        /// </summary>
        protected void InitObjectStoreAccess()
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("No component framework available!");
            }
            AtomsServices = ServiceProvider.GetService(typeof(IAtomsServices)) as IAtomsServices;
            if (AtomsServices == null)
            {
                throw new ServiceNotFoundException("IAtomsServices");
            }
            ObjectStore = ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
            if (ObjectStore == null)
            {
                throw new ServiceNotFoundException("IObjectStore");
            }
            if (!ObjectStore.Solution.IsOpen)
            {
                SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, "No solution open. Unable to load the safety configuration!");
                throw new SafetyConfigException(SafetyConfigExceptionType.ProjectOpenFailed);
            }
            ExistsProjectInObjectStore = ProjectExistInObjectStore(DeviceController, ObjectStore);
        }

        /// <summary>
        /// Order matters: metadata is loaded before the revision check so a project newer than
        /// ExpectedSafePlcRevision is rejected as not downgradable, and the safe-grid file is
        /// copied locally before the grid connects to it.
        /// </summary>
        protected virtual void InitParameterAccess(SafetyDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (!ExistsProjectInObjectStore)
            {
                throw new SafetyConfigException("No safety project found in object store!");
            }
            LoadSafetyConfigData();
            if (Data.DevDescrRevision > ExpectedSafePlcRevision)
            {
                throw new SafetyConfigException(SafetyConfigExceptionType.ProjectNotDowngradable);
            }
            LoadSafetyControlParameterFile();
            try
            {
                ConnectSafeGridToFile(device);
            }
            catch (SafetyConfigException ex)
            {
                if (ex.ExceptionType == SafetyConfigExceptionType.UnknownProjectFormat && (Data.DevDescrRevision == uint.MaxValue || device.Description.Revision > Data.DevDescrRevision))
                {
                    SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, $"Unknown project format with revisions: {"Data"}: '{Data.DevDescrRevision}', safety device: '{device.Description.Revision}'");
                    throw new SafetyConfigException(SafetyConfigExceptionType.ParameterUpdateNeeded, ex);
                }
                throw;
            }
        }

        protected virtual void InternalSave()
        {
            SaveToObjectStore();
        }

        protected void RaiseConnectionLost()
        {
            ConnectionLost?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes parameter values into the working safe-grid file, saves that file to the store
        /// and reads back its activation code, then sets the worksheet CRC, updates metadata
        /// (revision, CRC, code, version) and saves it. Any failure is wrapped as SavingFailed; the
        /// existence flag is refreshed either way, and ProjectSaved fires only on success.
        /// </summary>
        protected void SaveToObjectStore()
        {
            try
            {
                IArchiveFolder repository = GetRepository();
                ParameterAccess.SaveAll();
                uint activationCode = SaveSafeGridFileToObjectStore(repository);
                // An unchanged activation code keeps the stored worksheet CRC. A changed code
                // becomes the new CRC on firmware 9.0.0 or later and 0 on older firmware, e.g.
                // firmware "8.6.2" gives 0.
                if (Data.ActivationCode == activationCode)
                {
                    SafeGridReplacement.WorksheetCrc = Data.WorksheetCrc;
                }
                else
                {
                    Version version = Version.Parse("9.0.0");
                    SafeGridReplacement.WorksheetCrc = ((new Version(DeviceController.FirmwareVersion) >= version) ? activationCode : 0u);
                }
                UpdateSafetyConfigData(activationCode, updateVersion: true);
                SaveMetadataToFileInObjectStore(repository);
                ValuesChanged = false;
            }
            catch (Exception ex)
            {
                SCHelpers.Trace.WriteLine(System.Diagnostics.TraceEventType.Error, "Could not save SafetyConfig data or objectstore!");
                SCHelpers.Trace.WriteException(ex, true);
                throw new SafetyConfigException(SafetyConfigExceptionType.SavingFailed, ex);
            }
            finally
            {
                ExistsProjectInObjectStore = ProjectExistInObjectStore(DeviceController, ObjectStore);
            }
            ProjectSaved?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Runs the tool-repository command for the "SafetyConfig" tool on the given controller and
        /// returns the folder it produces.
        /// </summary>
        private static IArchiveFolder GetRepository(IObjectStore objectStore, IDeviceController deviceController)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            GetRepositoryForToolCommand getRepositoryForToolCommand = new GetRepositoryForToolCommand(objectStore, deviceController, "SafetyConfig");
            getRepositoryForToolCommand.Execute();
            return getRepositoryForToolCommand.Repository;
        }

        /// <summary>
        /// The revision comes from the device controller, not from the stored metadata.
        /// </summary>
        private uint GetCurrentRevisionFromProject()
        {
            return SafeGridParameters.DeviceDescriptionRevision.GetSafetyConfigRevision(DeviceController);
        }

        /// <summary>
        /// The file name is turned into a package part URI; a missing part throws
        /// FileNotFoundException rather than returning null.
        /// </summary>
        private static Stream GetStreamFromPackage(Package package, string fileName)
        {
            Uri relativeOrAbsolute = PackUriHelper.CreatePartUri(new Uri(".\\" + fileName, UriKind.Relative));
            if (!package.PartExists(relativeOrAbsolute))
            {
                throw new FileNotFoundException();
            }
            return package.GetPart(relativeOrAbsolute).GetStream();
        }

        /// <summary>
        /// A project counts as present only when the controller has data for the "SafetyConfig"
        /// tool and its folder holds both the metadata file and the safe-grid file; one file alone
        /// is not enough.
        /// </summary>
        private static bool ProjectExistInObjectStore(IDeviceController deviceController, IObjectStore objectStore)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }
            if (!GetRepositoryForToolCommand.ContainsDataForTool(deviceController, "SafetyConfig"))
            {
                return false;
            }
            IArchiveFolder repository = GetRepository(objectStore, deviceController);
            return repository.FileExists(SafetyConfigConstants.SafetyConfigDataFileName) && repository.FileExists(SafetyConfigConstants.SafeGridFileName);
        }

        private static void WriteFromPackage(Package package, string fileName, Stream destStream)
        {
            using (Stream source = GetStreamFromPackage(package, fileName))
            {
                SCHelpers.CopyStream(source, destStream);
            }
        }

        /// <summary>
        /// Enumeration parameters get a "Values" attribute of comma-separated value=label pairs,
        /// e.g. "0=Off, 1=On"; the four range types get MinValue and MaxValue in the invariant
        /// culture; any other parameter type adds nothing.
        /// </summary>
        private static void WriteParameterSpecificAttributes(XmlWriter writer, IParameterInfo p)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            if (p is ParameterEnum parameterEnum)
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (IEnumValue enumValue in parameterEnum.EnumValues)
                {
                    if (stringBuilder.Length != 0)
                    {
                        stringBuilder.Append(", ");
                    }
                    stringBuilder.AppendFormat("{0}={1}", enumValue.Value, enumValue.Label);
                }
                writer.WriteAttributeString("Values", stringBuilder.ToString());
            }
            else if (p is ParameterDoubleRange parameterDoubleRange)
            {
                writer.WriteAttributeString("MinValue", Convert.ToString(parameterDoubleRange.MinValue, invariantCulture));
                writer.WriteAttributeString("MaxValue", Convert.ToString(parameterDoubleRange.MaxValue, invariantCulture));
            }
            else if (p is ParameterSRange parameterSRange)
            {
                writer.WriteAttributeString("MinValue", Convert.ToString(parameterSRange.MinValue, invariantCulture));
                writer.WriteAttributeString("MaxValue", Convert.ToString(parameterSRange.MaxValue, invariantCulture));
            }
            else if (p is ParameterURange parameterURange)
            {
                writer.WriteAttributeString("MinValue", Convert.ToString(parameterURange.MinValue, invariantCulture));
                writer.WriteAttributeString("MaxValue", Convert.ToString(parameterURange.MaxValue, invariantCulture));
            }
            else if (p is ParameterFloatRange parameterFloatRange)
            {
                writer.WriteAttributeString("MinValue", Convert.ToString(parameterFloatRange.MinValue, invariantCulture));
                writer.WriteAttributeString("MaxValue", Convert.ToString(parameterFloatRange.MaxValue, invariantCulture));
            }
        }

        /// <summary>
        /// An existing part with the same URI is deleted before the new part is created, so a
        /// repeated export replaces the file's content.
        /// </summary>
        private void AddToPackage(Package package, string fileName)
        {
            using (Stream source = GetRepository().GetFile(fileName).OpenRead())
            {
                Uri relativeOrAbsolute = PackUriHelper.CreatePartUri(new Uri(".\\" + fileName, UriKind.Relative));
                if (package.PartExists(relativeOrAbsolute))
                {
                    package.DeletePart(relativeOrAbsolute);
                }
                PackagePart packagePart = package.CreatePart(relativeOrAbsolute, string.Empty, CompressionOption.Normal);
                using (Stream destination = packagePart?.GetStream())
                {
                    SCHelpers.CopyStream(source, destination);
                }
            }
        }

        /// <summary>
        /// Clears ValuesChanged before loading, so loading does not leave the project marked as
        /// modified. The grid is initialized with the stored worksheet CRC and checked, and
        /// Connected is set before SetParameterAccess builds parameter access on the connected
        /// file.
        /// </summary>
        private void ConnectSafeGridToFile(SafetyDevice device)
        {
            ValuesChanged = false;
            SCHelpers.TraceVerbose("Load safe grid project.");
            SafeGridMediator.Initialize(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName, Data.WorksheetCrc, device);
            SafeGridMediator.CheckWorksheet();
            Connected = true;
            SetParameterAccess(device);
        }

        /// <summary>
        /// Deletes any existing copy, then polls until the file system no longer reports it, so the
        /// archive copy does not meet a file still being removed.
        /// </summary>
        private void CopyArchiveFileToProjectDir(IArchiveFolder archiveFolder, string archiveFileName, string destFileName)
        {
            string path = Path.Combine(ProjectDirectoryResource.DirectoryPath, destFileName);
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                SCHelpers.TraceVerbose("Replace archive safety file '{0}'", path);
                fileInfo.Delete();
            }
            else
            {
                SCHelpers.TraceVerbose("Copy archive safety file '{0}'", path);
            }
            do
            {
                fileInfo.Refresh();
            }
            while (fileInfo.Exists);
            archiveFolder.GetFile(archiveFileName).Copy(new FileInfo(path), false, false);
        }

        /// <summary>
        /// Starts from fresh metadata holding only the given revision, fills in the CRC and
        /// activation code without bumping Version or LastModified, and writes it to the store.
        /// </summary>
        private void CreateNewMetadataAndSaveAsFileInObjectStore(uint revision, uint activationCode)
        {
            using (SCHelpers.CreateBracket("Create safety config meta data in memory."))
            {
                Data = new SafetyConfigData
                {
                    DevDescrRevision = revision
                };
            }
            UpdateSafetyConfigData(activationCode, updateVersion: false);
            IArchiveFolder repository = GetRepository();
            SaveMetadataToFileInObjectStore(repository);
        }

        /// <summary>
        /// A new project is built in order: the safe-grid file with default values and an initial
        /// worksheet CRC of 0, then metadata carrying the activation code read from that file.
        /// Creation is then verified by the same two-file test used everywhere, throwing
        /// CreateNewProjectFailed if it fails.
        /// </summary>
        private void CreateNewProjectInRepository()
        {
            ValuesChanged = false;
            using (SCHelpers.CreateBracket("Create new safety project in objectstore..."))
            {
                uint currentRevisionFromProject = GetCurrentRevisionFromProject();
                uint activationCode = CreateNewSafeGridFileAndSaveInObjectStore(currentRevisionFromProject, 0u);
                CreateNewMetadataAndSaveAsFileInObjectStore(currentRevisionFromProject, activationCode);
                if (!ProjectExistInObjectStore(DeviceController, ObjectStore))
                {
                    throw new SafetyConfigException(SafetyConfigExceptionType.CreateNewProjectFailed);
                }
                ExistsProjectInObjectStore = true;
            }
        }

        /// <summary>
        /// Requires the project working directory to exist. Any old safe-grid file is removed, the
        /// grid is initialized and an empty file created, then parameter access is built; since no
        /// project exists yet, SetParameterAccess takes its no-file branch. Every parameter of the
        /// description is saved with its default, the file goes to the store, and the session is
        /// disconnected again. Returns the file's activation code.
        /// </summary>
        private uint CreateNewSafeGridFileAndSaveInObjectStore(uint revision, uint initialWorksheetCrc)
        {
            string directoryPath = ProjectDirectoryResource.DirectoryPath;
            if (!Directory.Exists(directoryPath))
            {
                throw new SafetyConfigException("Safety project working directory (" + directoryPath + ") not exist!");
            }
            DeleteSafeGridFileFromProjectDir();
            SafeGridMediator.Initialize(directoryPath, SafetyConfigConstants.SafeGridFileName, initialWorksheetCrc, GetSafetyControlDevice(revision));
            Connected = true;
            File.Create(Path.Combine(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName)).Close();
            SafetyDevice safetyControlDevice = GetSafetyControlDevice(revision);
            SetParameterAccess(safetyControlDevice);
            List<IParameterValue> parameterValues = safetyControlDevice.Description.ParamGroups.SelectMany((Group lm) => lm.Parameters).Select(CreateDefaultParameterValueFromParameterDescription).ToList<IParameterValue>();
            ParameterAccess.SaveAll(parameterValues);
            uint result = SaveSafeGridFileToObjectStore(GetRepository());
            using (SCHelpers.CreateBracket("Disconnect from SafeGrid."))
            {
                DisconnectFromProject();
            }
            return result;
        }

        /// <summary>
        /// ParameterAccess must already be set, since it supplies the data type used to convert the
        /// default value's text form.
        /// </summary>
        private Repositories.ParameterValueRepositories.ParameterValue CreateDefaultParameterValueFromParameterDescription(IParameterInfo parameterDescription)
        {
            return new Repositories.ParameterValueRepositories.ParameterValue(parameterDescription.Id, ParameterValueConverter.ConvertValue(parameterDescription.DefaultValue.ToString(), ParameterAccess.GetParameterInfo(parameterDescription.Id).DataType));
        }

        private void DeleteSafeGridFileFromProjectDir()
        {
            string path = Path.Combine(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName);
            if (File.Exists(path))
            {
                using (SCHelpers.CreateBracket("Remove old '" + path + "'"))
                {
                    File.Delete(path);
                }
            }
        }

        private IArchiveFolder GetRepository()
        {
            return GetRepository(ObjectStore, DeviceController);
        }

        /// <summary>
        /// Builds a new SafetyDevice from the description found for the given revision, loading the
        /// description repository on first use; an unknown revision throws. SafetyId and
        /// SafeDevLocation are both set to 65535.
        /// </summary>
        private SafetyDevice GetSafetyControlDevice(uint revision)
        {
            if (DeviceDescriptionRepository == null)
            {
                InitDevDescriptionRepository();
            }
            DeviceDescription device = DeviceDescriptionRepository.GetDevice(SafetyConfigConstants.LandaliaSettingsVendorId, 65534u, revision);
            if (device == null)
            {
                throw new SafetyConfigException("Safety control device description not found!");
            }
            return new SafetyDevice(string.Empty, SafePlcUserDefinition.SafetyControlGuid, device)
            {
                SafetyId = 65535u,
                SafeDevLocation = 65535u
            };
        }

        /// <summary>
        /// Overwrites the existing metadata file or creates it, serializing with the runtime type
        /// of data.
        /// </summary>
        private void SaveMetadataToFileInObjectStore(IArchiveFolder repository)
        {
            using (SCHelpers.CreateBracket("Save " + SafetyConfigConstants.SafetyConfigDataFileName + " to objectstore."))
            {
                IArchiveFile file;
                if (repository.FileExists(SafetyConfigConstants.SafetyConfigDataFileName))
                {
                    file = repository.GetFile(SafetyConfigConstants.SafetyConfigDataFileName);
                }
                else
                {
                    file = repository.CreateFile(SafetyConfigConstants.SafetyConfigDataFileName);
                }
                using (Stream stream = file.OpenWrite())
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());
                    xmlSerializer.Serialize(stream, data);
                }
            }
        }

        /// <summary>
        /// The activation code is read from the local copy after the save, so it reflects exactly
        /// what was just stored.
        /// </summary>
        private uint SaveSafeGridFileToObjectStore(IArchiveFolder repository)
        {
            SafeGridMediator.Save(repository, ProjectDirectoryResource);
            string path = Path.Combine(ProjectDirectoryResource.DirectoryPath, SafetyConfigConstants.SafeGridFileName);
            return SafeGridMediator.GetActivationCodeFromSgFile(path);
        }

        /// <summary>
        /// Writes a package part into the store, reusing the existing file of that name or creating
        /// it.
        /// </summary>
        private void StoreFromPackage(Package package, string fileName)
        {
            IArchiveFolder repository = GetRepository();
            if (repository.FileExists(fileName))
            {
                using (Stream destStream = repository.GetFile(fileName).OpenWrite())
                {
                    WriteFromPackage(package, fileName, destStream);
                    return;
                }
            }
            using (Stream destStream2 = repository.CreateFile(fileName).OpenWrite())
            {
                WriteFromPackage(package, fileName, destStream2);
            }
        }

        /// <summary>
        /// Revision comes from the device behind ParameterAccess when present and is otherwise
        /// kept; the worksheet CRC is taken from SafeGridReplacement unless that is null. The
        /// activation code is always replaced. With updateVersion, LastModified becomes the current
        /// local time and Version goes up by one, e.g. 4 to 5.
        /// </summary>
        private void UpdateSafetyConfigData(uint activationCode, bool updateVersion)
        {
            data.DevDescrRevision = ParameterAccess?.ParentDevice.Description.Revision ?? data.DevDescrRevision;
            data.WorksheetCrc = SafeGridReplacement.WorksheetCrc ?? data.WorksheetCrc;
            data.ActivationCode = activationCode;
            if (updateVersion)
            {
                data.LastModified = DateTime.Now;
                data.Version++;
            }
        }
    }
}
