/*
 * Presents a device controller's ProConOS and NCO settings as typed values stored on the
 * controller's properties root, and moves them to and from the controller's archived XML external
 * files. The constructor first makes sure a properties root exists, because every value created
 * afterwards is bound to that root. CheckPlausibility uses reflection to find public properties
 * whose type is assignable to IValueData, so a newly added value property is validated without
 * further changes. UpdateProject and UpdateProjectForProConOsNco read archived files back into the
 * values through serializers, and the Write methods serialize the values out. While connected, the
 * exempt task choices follow the MultiProg project's task names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOs;
using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOsNco;


namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
    public class ProConOsEditorViewModel : ViewModelBase, IProConOsEditorViewModel
    {
        /// <summary>
        /// Default for FileAccessRootPath.
        /// </summary>
        public const string DataNodeName = "ProConOS";
        public const string ProConOsNcoXmlFileName = "ProConOS_NCO.xml";
        public const string ProConOsXmlFileName = "ProConOS.xml";
        /// <summary>
        /// The trailing backslash makes Path.Combine produce, for example,
        /// Config:\User\Common\ProConOS_NCO.xml. External files are matched against that exact
        /// ActionParameter, case-insensitively, so it must equal the literal path used by
        /// ProConOsNcoTransformer.
        /// </summary>
        private const string ConfigUserCommonPath = @"Config:\User\Common\";

        private readonly IMessageLogger messageLogger;
        private readonly IMpMediator mpMediator;
        private readonly IMpProjectData multiProgProject;
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Created on first read of ConnectionMode. SetConnectionMode raises change notifications
        /// on it.
        /// </summary>
        private ActionValue<MpConnectionMode> connectionMode;
        private UnitResourceAccessor unitResources;

        /// <summary>
        /// An instance built this way has no mediator, project or logger. The connection mode is
        /// then fixed at Variables, the exempt task list is empty, and OnConnected throws.
        /// </summary>
        public ProConOsEditorViewModel(IObjectStore objectStore, IDeviceController deviceController)
            : this(objectStore, deviceController, null, null, null) { }

        /// <summary>
        /// Only objectStore and deviceController are mandatory. The other collaborators are
        /// optional and are null-checked wherever they are used.
        /// </summary>
        public ProConOsEditorViewModel(IObjectStore objectStore, IDeviceController deviceController, [CanBeNull] IMpMediator mpMediator, [CanBeNull] IMpProjectData multiProgProject, [CanBeNull] IMessageLogger messageLogger)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            this.objectStore = objectStore;
            this.mpMediator = mpMediator;

            DeviceController = deviceController;
            this.multiProgProject = multiProgProject;
            this.messageLogger = messageLogger;

            // This must run before InitializeDataValues, which binds every value to
            // DeviceController.PropertiesRoot.
            EnsureDeviceControllerPropertiesRoot();

            InitializeDataValues();
        }

        public IDeviceController DeviceController { get; private set; }

        public IEnumValueData<string> ExempTask { get; private set; }

        public ITypedValueData<uint> ExempTaskMaxCpuLoad { get; private set; }

        public ITypedValueData<string> FileAccessRootPath { get; private set; }

        public ITypedValueData<bool> MPStandalone { get; private set; }

        public ITypedValueData<bool> ProceedOnDriverNotAvailable { get; private set; }

        public ITypedValueData<uint> ProgramSize { get; private set; }

        public ITypedValueData<bool> ProjectIncludeFirmwareLibraries { get; private set; }

        public ITypedValueData<bool> ProjectIncludeUserLibraries { get; private set; }

        public ITypedValueData<bool> ReloadBootFileAtReconfig { get; private set; }

        public ITypedValueData<bool> RetainAutoArchive { get; private set; }

        public ITypedValueData<bool> RetainDeleteDataAfterLoading { get; private set; }

        public ITypedValueData<uint> RetainSize { get; private set; }

        public ITypedValueData<bool> RetainWarmStartCheck { get; private set; }

        public ITypedValueData<string> SignalFileRead { get; private set; }

        public ITypedValueData<string> SignalFileConfName { get; private set; }

        public ITypedValueData<string> SignalFileMachName { get; private set; }

        /// <summary>
        /// Gets the unit access.
        /// </summary>
        public UnitResourceAccessor UnitResources
        {
            get
            {
                // The accessor is cached only once CommonResourceService is available. Until then
                // the getter returns null and tries again on the next read.
                return unitResources ?? (CommonResourceService != null
                    ? (unitResources = new UnitResourceAccessor(CommonResourceService, "ShortUnit.{0}@BelneVel.Common"))
                    : null);
            }
        }

        public ITypedValueData<bool> WriteTsmOnStop { get; private set; }

        /// <summary>
        /// Returns false at the first value property that reports an error. Only errors equal to
        /// "PropertyValue_InvalidValue" (compared ignoring case) are logged, and only when a logger
        /// exists. Other errors fail silently. Null values are skipped, such as ExempTaskMaxCpuLoad
        /// on older firmware. Properties of other types are ignored, for example DeviceController
        /// and UnitResources.
        /// </summary>
        public bool CheckPlausibility()
        {
            foreach (var propertyInfo in GetType().GetProperties())
            {
                if (typeof(IValueData).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    var valueData = propertyInfo.GetValue(this, null) as IValueData;
                    if (valueData != null && valueData.HasError)
                    {
                        if (valueData.Error.Equals("PropertyValue_InvalidValue", StringComparison.InvariantCultureIgnoreCase) && this.messageLogger != null)
                        {
                            this.messageLogger.AddError("ProConOsEditor.ErrorInvalidConfiguration", this.DeviceController.DisplayName, valueData.TextValue, valueData.Name);
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// ProConOS.xml is tagged FirmwarePacket, while the NCO file is tagged BootArchive.
        /// UpdateProject reapplies this tag after reading the file.
        /// </summary>
        public ExternalFileManifest GetProConOsXmlManifest()
        {
            return new ExternalFileManifest
                {
                    ElementType = "Config",
                    ActionParameter = Path.Combine(ConfigUserCommonPath, ProConOsXmlFileName),
                    AdditionType = ExternalFileAdditionType.FirmwarePacket
                };
        }

        public ExternalFileManifest GetProConOsNcoXmlManifest()
        {
            return new ExternalFileManifest
            {
                ElementType = "Config",
                ActionParameter = Path.Combine(ConfigUserCommonPath, ProConOsNcoXmlFileName),
                AdditionType = ExternalFileAdditionType.BootArchive,
            };
        }

        /// <summary>
        /// The stream belongs to the caller. The serializer only writes into it.
        /// </summary>
        public void WriteProConOsXml(Stream stream)
        {
            var serializer = CreateSerializer();
            serializer.WriteXmlToStream(stream);
        }

        /// <summary>
        /// fromStream supplies the controller's archived NCO file as input. The serialized result
        /// is written to toStream, and both streams stay owned by the caller.
        /// </summary>
        public void WriteProConOsNcoXmlFileFromController(Stream fromStream, Stream toStream)
        {
            var serializer = CreateProconOsNcoSerializer();
            serializer.WriteProConOsNcoXmlToStreamUsingFileFromController(fromStream, toStream);
        }

        public ITypedValueData<uint> MaxNumConnections { get; private set; }

        public ITypedValueData<uint> MaxUserDataSize { get; private set; }

        [ExcludeFromAutomaticTest]
        public bool FileProConOsNcoExistsInController()
        {
            // True only if some external file with the NCO ActionParameter also resolves to a
            // non-null archive file. A manifest entry without archived content does not count.
            var proConOsNcoExpectedActionParameter = GetProConOsNcoXmlManifest().ActionParameter;

            return DeviceController.ExternalFiles.Where(externalFile => string.Equals(proConOsNcoExpectedActionParameter, externalFile.Manifest.ActionParameter, StringComparison.OrdinalIgnoreCase))
                .Select(externalFile => externalFile.GetArchiveFile(objectStore))
                .Where(archiveFile => archiveFile != null)
                .Any();
        }

        [ExcludeFromAutomaticTest]
        public IArchiveFile GetArquivedFileProConOsNco()
        {
            var proConOsNcoExpectedActionParameter = GetProConOsNcoXmlManifest().ActionParameter;

            // Returns null when no matching external file has an archive file.
            // ProConOsNcoTransformer calls OpenRead on the result directly, only after
            // EnsureProConOsNco has added the file.
            return DeviceController.ExternalFiles.Where(externalFile => string.Equals(proConOsNcoExpectedActionParameter, externalFile.Manifest.ActionParameter, StringComparison.OrdinalIgnoreCase))
                .Select(externalFile => externalFile.GetArchiveFile(objectStore))
                .FirstOrDefault(archiveFile => archiveFile != null);
        }

        /// <summary>
        /// Gets a property value describing the connection mode that defines the main data binding.
        /// </summary>
        public ITypedValueData<string> ConnectionMode
        {
            get
            {
                // The ActionValue is built once and reused, so change notifications from
                // SetConnectionMode reach the same instance that bindings observe.
                if (connectionMode != null)
                {
                    return connectionMode;
                }

                var enumValues = new Dictionary<MpConnectionMode, string>
                {
                    { MpConnectionMode.Variables, Resources.GetString(null, "Multiprog.ConnectionModeVariables") },
                    { MpConnectionMode.Segments, Resources.GetString(null, "Multiprog.ConnectionModeSegments") }
                };

                // The value is not stored in the properties node. It is read through
                // GetConnectionMode and written through SetConnectionMode, with Variables as the
                // default and localized display texts for both modes.
                connectionMode = new ActionValue<MpConnectionMode>("ProConOs/ConnectionMode", GetConnectionMode, MpConnectionMode.Variables, SetConnectionMode, enumValues);

                return connectionMode;
            }
        }

        public Visibility MpStandaloneVisibility
        {
            get
            {
                // new Version throws if FirmwareVersion is not a parsable version string.
                if (!ProConOsComponent.IsMpStandaloneSupported(new Version(DeviceController.FirmwareVersion)))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility NetComVisibility
        {
            get
            {
                if (!ProConOsComponent.IsNetComSupported(new Version(DeviceController.FirmwareVersion)))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        [ExcludeFromAutomaticTest]
        public virtual void UpdateProject()
        {
            // Reads only the first external file that matches ProConOS.xml and has archived
            // content. If none exists, the values keep their stored state and no manifest is
            // touched.
            var xmlActionParameter = GetProConOsXmlManifest().ActionParameter;

            foreach (var proConOsArchiveFile in DeviceController.ExternalFiles)
            {
                var proConOsExpectedActionParameter = proConOsArchiveFile.Manifest.ActionParameter;

                if (string.Equals(xmlActionParameter, proConOsExpectedActionParameter, StringComparison.OrdinalIgnoreCase))
                {
                    var archiveFile = proConOsArchiveFile.GetArchiveFile(objectStore);

                    if (archiveFile != null)
                    {
                        using (var stream = archiveFile.OpenRead())
                        {
                            var serializer = CreateSerializer();
                            serializer.ReadXmlFromStream(stream);
                        }

                        // After a successful read, the manifest's addition type is reset to
                        // FirmwarePacket, matching GetProConOsXmlManifest.
                        proConOsArchiveFile.Manifest.AdditionType = ExternalFileAdditionType.FirmwarePacket;

                        return;
                    }
                }
            }
        }

        [ExcludeFromAutomaticTest]
        public virtual void UpdateProjectForProConOsNco()
        {
            var xmlActionParameterProConOsNco = GetProConOsNcoXmlManifest().ActionParameter;

            foreach (var proConOsArchiveFile in DeviceController.ExternalFiles)
            {
                var proConOsExpectedActionParameter = proConOsArchiveFile.Manifest.ActionParameter;

                if (string.Equals(xmlActionParameterProConOsNco, proConOsExpectedActionParameter, StringComparison.OrdinalIgnoreCase))
                {
                    var archiveFile = proConOsArchiveFile.GetArchiveFile(objectStore);

                    if (archiveFile != null)
                    {
                        using (var stream = archiveFile.OpenRead())
                        {
                            var serializer = CreateProconOsNcoSerializer();
                            serializer.ReadProConOsNcoXmlFromStream(stream);
                        }

                        // The NCO file is created as a boot-archive addition and is kept as
                        // BootArchive here once it has been read back.
                        proConOsArchiveFile.Manifest.AdditionType = ExternalFileAdditionType.BootArchive;

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Overridable, so a derived class can supply a different serializer for
        /// ReadProConOsNcoXmlFromStream and for writing the NCO file.
        /// </summary>
        protected virtual ProConOsNcoSerializer CreateProconOsNcoSerializer()
        {
            return new ProConOsNcoSerializer(this);
        }

        protected override IIndexedResourceAccessor CreateResourceAccessor()
        {
            return new CommonResourceAccessor(CommonResourceService);
        }

        protected virtual ProConOsSerializer CreateSerializer()
        {
            return new ProConOsSerializer(this);
        }

        protected override void OnConnected()
        {
            // Connecting requires the project adapter, because the exempt task list is kept in
            // sync with its task names.
            if (multiProgProject == null)
            {
                throw new InvalidOperationException("No multiprog project adapter available. You cannot connect this viewmodel!");
            }

            base.OnConnected();

            multiProgProject.TaskNamesChanged += OnTaskNamesChanged;
            // Called once right away, so the list reflects the current task names and not only
            // later changes. When the project has no task names, this call logs a warning.
            OnTaskNamesChanged(this, EventArgs.Empty);
        }

        protected override void OnDisconnecting()
        {
            // The null check covers the constructor path where no project was supplied.
            if (multiProgProject != null)
            {
                multiProgProject.TaskNamesChanged -= OnTaskNamesChanged;
            }

            base.OnDisconnecting();
        }

        private void EnsureDeviceControllerPropertiesRoot()
        {
            // An existing root is reused, so properties stored earlier keep their values.
            if (DeviceController.PropertiesRoot != null)
            {
                return;
            }

            // The flag returned by StartTransactionIf is passed to both CommitTransaction and
            // RollbackTransaction below. Any exception rolls back and is rethrown, so the
            // constructor fails.
            bool commitTransation = objectStore.CurrentTransactionDomain.StartTransactionIf("CreateProConOsPropertiesNode");

            try
            {
                var propertiesRoot = objectStore.CreateDomainObject<IPropertiesNode>("PropertiesRoot");
                DeviceController.Add(propertiesRoot);
                objectStore.CurrentTransactionDomain.CommitTransaction(commitTransation);
            }
            catch (Exception)
            {
                objectStore.CurrentTransactionDomain.RollbackTransaction(commitTransation);
                throw;
            }
        }

        private MpConnectionMode GetConnectionMode()
        {
            // With no mediator the mode cannot be queried, so the same default as the ActionValue
            // is reported.
            if (mpMediator == null)
            {
                return MpConnectionMode.Variables;
            }

            return mpMediator.ProjectSettings.ConnectionMode;
        }

        /// <summary>
        /// logWarning is false during initialization and true on connect or task-name changes, so
        /// the missing-project warning appears only once the editor is connected.
        /// </summary>
        private string[] GetExempTaskNames(bool logWarning)
        {
            if (multiProgProject != null && multiProgProject.TaskNames != null)
            {
                return multiProgProject.TaskNames.ToArray();
            }

            if (logWarning && messageLogger != null)
            {
                messageLogger.AddWarning("ProConOsEditor.ErrorNoMultiProgProject", DeviceController.DisplayName);
            }

            // An empty array, not null, so the enum value always gets a usable option list.
            return new string[0];
        }

        private void InitializeDataValues()
        {
            var properties = DeviceController.PropertiesRoot;
            var firmwareVersion = new Version(DeviceController.FirmwareVersion);

            // Every value is keyed under the shared properties root. ComparablePropertyValue adds
            // a default and an inclusive range. For example, RetainSize defaults to 4096 and
            // allows 1 to 4096, and MaxNumConnections defaults to 0 within 0 to 16.
            ProgramSize = new ComparablePropertyValue<uint>(objectStore, properties, "ProConOs/ProgramSize", 400000, 1, uint.MaxValue) { Unit = "byte" };
            ProceedOnDriverNotAvailable = new PropertyValue<bool>(objectStore, properties, "ProConOs/ProceedOnDriverNotAvailable", false);
            WriteTsmOnStop = new PropertyValue<bool>(objectStore, properties, "ProConOs/WriteTsmOnStop", false);
            ReloadBootFileAtReconfig = new PropertyValue<bool>(objectStore, properties, "ProConOs/ReloadBootFileAtReconfig", false);
            RetainDeleteDataAfterLoading = new PropertyValue<bool>(objectStore, properties, "ProConOs/RetainDeleteDataAfterLoading", false);
            RetainWarmStartCheck = new PropertyValue<bool>(objectStore, properties, "ProConOs/RetainWarmStartCheck", false);
            RetainAutoArchive = new PropertyValue<bool>(objectStore, properties, "ProConOs/RetainAutoArchive", true);
            RetainSize = new ComparablePropertyValue<uint>(objectStore, properties, "ProConOs/RetainSize", 4096, 1, 4096) { Unit = "byte" };
            FileAccessRootPath = new PropertyValue<string>(objectStore, properties, "ProConOs/FileAccessRootPath", DataNodeName);
            SignalFileRead = new EnumPropertyValue(objectStore, properties, "ProConOs/SignalFileRead", "START", new[] { "START", "BOOT" }, true, false);
            // The first option list is taken from the project without a warning.
            // OnTaskNamesChanged replaces it once the editor is connected.
            ExempTask = new EnumPropertyValue(objectStore, properties, "ProConOs/ExempTask", string.Empty, GetExempTaskNames(false), false, true);
            SignalFileConfName = new PropertyValue<string>(objectStore, properties, "ProConOs/SignalFileConfName", "/CIFSDev/ROBOTER/KRC/R1/System/$config.dat");
            SignalFileMachName = new PropertyValue<string>(objectStore, properties, "ProConOs/SignalFileMachName", "/CIFSDev/ROBOTER/KRC/STEU/Mada/$machine.dat");
            MPStandalone = new PropertyValue<bool>(objectStore, properties, "ProConOs/MPStandalone", false);
            MaxNumConnections = new ComparablePropertyValue<uint>(objectStore, properties, "ProConOsNco/MaxNumConnections", 0, 0, 16) { Unit = "int" };
            MaxUserDataSize = new ComparablePropertyValue<uint>(objectStore, properties, "ProConOsNco/MaxUserDataSize", 512, 1, 1536);

            // For example, firmware 8.2.x leaves ExempTaskMaxCpuLoad null, while 8.3.0 or later
            // creates it with a default of 15 and a range of 1 to 40 percent.
            if (firmwareVersion >= new Version(8, 3, 0))
            {
                ExempTaskMaxCpuLoad = new ComparablePropertyValue<uint>(objectStore, properties, "ProConOs/ExempTaskMaxCpuLoad", 15, 1, 40) { Unit = "%" };
            }

            ProjectIncludeUserLibraries = new PropertyValue<bool>(objectStore, properties, "ProConOs/ProjectIncludeUserLibraries", false);
            ProjectIncludeFirmwareLibraries = new PropertyValue<bool>(objectStore, properties, "ProConOs/ProjectIncludeFirmwareLibraries", false);
        }

        private void OnTaskNamesChanged(object sender, EventArgs e)
        {
            ExempTask.UpdateEnumValues(GetExempTaskNames(true));
        }

        private void SetConnectionMode(MpConnectionMode mode)
        {
            // Without a mediator the selection is dropped, so the getter keeps reporting
            // Variables.
            if (mpMediator == null)
            {
                return;
            }

            mpMediator.ActivateConnectionMode(mode);
            // The notification is posted at ContextIdle, so bindings re-read Value and TextValue
            // only after the current dispatcher work, including the mediator's activation, has
            // finished.
            GetNotifier(true).Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => connectionMode.FirePropertyChanged("Value", "TextValue")));
        }

        /// <summary>
        /// Exposes the base class's Resources through the interface.
        /// </summary>
        IIndexedResourceAccessor IProConOsEditorViewModel.Resources { get { return Resources; } }
    }
}
