namespace BelneVel.SignalConnection.ImportExportWizards.ProfinetImport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using Syritia.Fdt.Container;
    using Syritia.UIFramework;
    using BelneVel.Atoms.Device;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Common.Xml;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    using BelneVel.Dtms.Common.Xml.LANDALIAProfinetDeviceExportImportSchema;
    using BelneVel.Interfaces.ImportExportWizard;
    using Resources = BelneVel.SignalConnection.ImportExportWizards.Properties.Resources;

    /// <summary>
    /// Represents the filter module for profinet device import.
    /// </summary>
    public class ProfinetImportFilter : IImportExportFilter
    {
        #region Private Fields

        /// <summary>
        /// ProgId of the device DTMs. ValidateProgIds rejects every file entry unless it has this
        /// ProgId or the communication ProgId.
        /// </summary>
        private const string GenericProfinetDeviceDtmProgId =
        "BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm";

        /// <summary>
        /// ProgId of the communication DTM, the network master. Finish deletes every such DTM at
        /// the top level of the project before adding a new one, so one remains afterwards.
        /// </summary>
        private const string ProfinetCommunicationDtmProgId =
            "BelneVel.Dtms.Profinet.ProfinetCommunicationDtm";

        /// <summary>
        /// Static, so the chosen file is shared by every filter instance and survives from one
        /// wizard run to the next.
        /// </summary>
        private static string fileName;

        /// <summary>
        /// Static like fileName. The default is true, so unless the option is cleared, display
        /// names are checked and then applied.
        /// </summary>
        private static bool setDisplayName = true;

        private readonly ImportExportWizardsComponent factory;

        private readonly List<UserControl> pages;

        private IContext activeDeviceControllerContext;

        private int currentPageIndex;

        private ISyritiaFdtContainer fdtContainer;

        private string gsdmlPath;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Wizard constructor. It has a single page, and the context and container are resolved
        /// through the factory on demand.
        /// </summary>
        public ProfinetImportFilter(ImportExportWizardsComponent factory) : this()
        {
            this.factory = factory;
            this.pages = new List<UserControl>
            {
                new ProfinetImportPage1(this)
            };

            // -1 means no page is shown yet. NextPage moves to page 0.
            this.currentPageIndex = -1;

            this.IsFinished = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetImportFilter"/> class.
        /// </summary>
        /// <param name="activeControllerContext">The active device controller context.</param>
        /// <param name="fdtContainer">The project containter element.</param>
        /// <param name="setDisplayName">if set to <c>true</c> [set display name].</param>
        /// <param name="filePath">The file path.</param>
        public ProfinetImportFilter(
            IContext activeControllerContext, 
            ISyritiaFdtContainer fdtContainer,
            bool setDisplayName, 
            string filePath) 
            : this()
        {
            // Both values are used as given. Their getters fall back to factory only when they are
            // null, and this constructor leaves factory unset, so callers must pass non-null
            // values.
            this.ActiveDeviceControllerContext = activeControllerContext;
            this.FdtContainer = fdtContainer;
            // These setters fire StateChanged only when the value differs from the current static
            // value.
            this.FileName = filePath;
            this.SetDisplayName = setDisplayName;
        }
        #endregion Public Constructors

        /// <summary>
        /// Both public constructors chain here. Used directly, it leaves pages null, which is why
        /// IsLastPage checks for null.
        /// </summary>
        internal ProfinetImportFilter()
        {
        }

        #region Public Events

        /// <summary>
        /// Event that is fired when the state of this filter changes.
        /// </summary>
        public event EventHandler StateChanged;
        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets the active device controller.
        /// </summary>
        public IDeviceController ActiveDeviceController
        {
            get
            {
                // Null when the context holds no IDeviceController. Complete reads FirmwareVersion
                // and ControllerType from it, so Finish needs an active controller.
                return this.ActiveDeviceControllerContext.Value as IDeviceController;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the finish button can be executed.
        /// </summary>
        /// <value><c>true</c> if this instance can do finish; otherwise, <c>false</c>.</value>
        public bool CanDoFinish
        {
            get
            {
                // Once Finish has run, Finish stays disabled for this instance.
                if (this.IsFinished)
                {
                    return false;
                }

                if (!this.IsLastPage)
                {
                    return false;
                }

                // Is the import valid?
                return this.Validate();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the next button can be executed.
        /// </summary>
        /// <value><c>true</c> if this instance can do next; otherwise, <c>false</c>.</value>
        public bool CanDoNext
        {
            get
            {
                // With the one page, Count - 1 is 0, so Next is enabled only at index -1.
                if (this.currentPageIndex >= this.pages.Count - 1)
                {
                    return false;
                }

                return this.Validate();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the previous button can be executed.
        /// </summary>
        /// <value><c>true</c> if this instance can do previous; otherwise, <c>false</c>.</value>
        public bool CanDoPrevious
        {
            get
            {
                // Index -1 is before the first page, so there is nothing to go back to.
                if (this.currentPageIndex <= -1)
                {
                    return false;
                }

                return !this.IsFinished;
            }
        }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        public Control CurrentPage
        {
            get
            {
                if (this.IsFinished)
                {
                    // A new success page is created on every read, so callers get a fresh control
                    // each time.
                    return new ProfinetImportSuccessPage();
                }

                // No page is shown before the first NextPage.
                if (this.currentPageIndex < 0)
                {
                    return null;
                }

                return this.pages[this.currentPageIndex];
            }
        }

        /// <summary>
        /// Gets the name of this filter.
        /// </summary>
        public string FormatName
        {
            get
            {
                return "ProfinetImport";
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is on the last page.
        /// </summary>
        /// <value><c>true</c> if this instance is on the last page; otherwise, <c>false</c>.</value>
        public bool IsLastPage
        {
            get
            {
                if (this.pages == null)
                {
                    return false;
                }

                // With the one page, the last page is index 0, so Finish is offered as soon as
                // page 1 is shown and the file exists.
                return this.currentPageIndex == this.pages.Count - 1;
            }
        }

        /// <summary>
        /// The parameters may be used to create default import setting.
        /// </summary>
        public object[] Parameters { get; set; }

        /// <summary>
        /// At which import level the import wizard works.
        /// </summary>
        public ImportExportPrecondition Precondition
        {
            get
            {
                return ImportExportPrecondition.CommunicationProject;
            }
        }
        #endregion Public Properties

        #region Explicit Interface Properties

        bool IImportExportFilter.IsFinished
        {
            get
            {
                return this.IsFinished;
            }
        }
        #endregion Explicit Interface Properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets the active device controller context.
        /// </summary>
        internal IContext ActiveDeviceControllerContext
        {
            get
            {
                // Resolved lazily from the UI framework and cached. A value that was set
                // explicitly takes precedence.
                return this.activeDeviceControllerContext ?? 
                    (this.activeDeviceControllerContext =
                    this.factory.UIFramework.GetContext("BelneVel.ActiveDeviceController"));
            }

            set
            {
                this.activeDeviceControllerContext = value;
            }
        }

        /// <summary>
        /// Gets or sets the FDT container.
        /// </summary>
        internal ISyritiaFdtContainer FdtContainer
        {
            get
            {
                // Not cached. The factory container is read on every access unless a container was
                // set.
                return this.fdtContainer ?? this.factory.FdtContainer;
            }

            set
            {
                this.fdtContainer = value;
            }
        }

        /// <summary>
        /// Gets or sets the file to import.
        /// </summary>
        internal string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                // Firing only on a real change keeps text box round trips from raising repeated
                // state changes.
                if (fileName != value)
                {
                    fileName = value;
                    this.FireStateChanged();
                }
            }
        }

        /// <summary>
        /// Directory where the device description files(*.gsdml) are located.
        /// </summary>
        internal string GsdmlPath
        {
            get
            {
                // Defaults to the GSDML subfolder of FdtPaths.DeviceDescriptionPath.
                // ValidateDeviceDescriptions looks for the file names here.
                return this.gsdmlPath ?? Path.Combine(FdtPaths.DeviceDescriptionPath, "GSDML");
            }

            set
            {
                this.gsdmlPath = value;
            }
        }

        /// <summary>
        /// Gets whether the project already has a profinet configuration.
        /// </summary>
        internal bool HasProfinetConfiguration
        {
            get
            {
                // Without a project there is no configuration to warn about.
                if ( this.FdtContainer.Project == null )
                {
                    return false;
                }

                // Only top-level nodes are checked, the same level where Create adds the
                // communication DTM and from which Delete removes it.
                foreach ( IProjectNode child in this.FdtContainer.Project.Children )
                {
                    if ( child.ProgId.Equals( ProfinetCommunicationDtmProgId, StringComparison.InvariantCultureIgnoreCase) )
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets whether this instance is finished.
        /// </summary>
        internal bool IsFinished { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether dtm display name is set.
        /// </summary>
        internal bool SetDisplayName
        {
            get
            {
                return setDisplayName;
            }

            set
            {
                if (setDisplayName != value)
                {
                    setDisplayName = value;
                    this.FireStateChanged();
                }
            }
        }
        #endregion Internal Properties

        #region Public Methods

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            this.currentPageIndex = -1;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            this.currentPageIndex = -1;
        }

        /// <summary>
        /// Defines the steps that is done by clicking the finish button to come to the end of this filter.
        /// </summary>
        public void Finish()
        {
            // Order matters. Every check runs before DeleteProfinetCommunicationDtms, so a
            // rejected file leaves the project unchanged. Complete runs before the name checks
            // because it fills in missing display names.
            LANDALIAProfinetDeviceExportImportRoot root =
                LANDALIAProfinetDeviceExportImportRoot.Load(this.FileName);

            // Validate file
            this.ValidateProgIds(root);
            this.ValidateCountOfCommunicationDtms(root);
            this.ValidateDeviceDescriptions(root);

            // Complete device data
            this.Complete(root);

            // Names are checked only when they will be applied to the created devices.
            if (this.SetDisplayName)
            {
                this.ValidateDisplaynameUnique(root);
                this.ValidateDisplaynameFree(root);
            }

            // Validate if all needed DTMs are in the dtm catalog
            this.ValidateDtmsInCatalog(root);

            // There is a only one communication DTM in a Profinet configuration;
            // Delete the old one and create a new one.
            this.DeleteProfinetCommunicationDtms();
            // The old communication DTMs are already removed at this point, so if Create throws,
            // the project has neither the old nor the complete new configuration.
            this.Create(root);

            // From now on CurrentPage returns the success page, and Finish and Previous are
            // disabled.
            this.IsFinished = true;
        }

        /// <summary>
        /// Sets the state to the next page.
        /// </summary>
        public void NextPage()
        {
            // Stepping past the last page wraps back to -1, the no-page state.
            this.currentPageIndex++;
            if (this.currentPageIndex >= this.pages.Count)
            {
                this.currentPageIndex = -1;
            }
        }

        /// <summary>
        /// Sets the state to the previous page.
        /// </summary>
        public void PreviousPage()
        {
            // Goes straight back to -1 instead of one page back. With a single page the result is
            // the same.
            this.currentPageIndex = -1;
        }

        /// <summary>
        /// Prepares the loaded file in memory before creation. It fills missing display names and
        /// replaces the controller variables of every entry, communication entries included.
        /// </summary>
        internal void Complete(LANDALIAProfinetDeviceExportImportRoot root)
        {
            foreach (ProfinetDevice profinetDevice in root.ProfinetDevice)
            {
                // Set display name if it is missing - FDT requires a display name for every device DTM.
                if (profinetDevice.progId.Equals(GenericProfinetDeviceDtmProgId, StringComparison.InvariantCultureIgnoreCase)
                    && profinetDevice.displayName == null)
                 {
                     // Falls back to nameOfStation of the first bus information entry, so that
                     // path must be present in the file.
                     profinetDevice.displayName = profinetDevice.dtm_FDT.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Network.nameOfStation;
                 }

                // Get all exported variables as list.
                var exportedVariables = profinetDevice.dtm_FDT.DtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable.ToList();

                // Remove all firmware and controller variables... They are inside this list from the last import and
                // would be overwritten.
                for(int i = exportedVariables.Count - 1; i >= 0; i--)
                {
                    var variable = exportedVariables[i].name;

                    if (variable.Equals("ControllerType") ||
                        variable.Equals("IsVKRC") ||
                        variable.Equals("FirmwareVersion"))
                    {
                        exportedVariables.RemoveAt(i);
                    }
                }

                // Add new firmware and controller variables.
                var firmwareVariable = new DtmVariable
                {
                    name = "FirmwareVersion",
                    descriptor = "System.String",
                    Value = new Value
                    {
                        Variant = new Variant
                        {
                            dataType = dataType.String,
                            StringData = new StringData
                            {
                                string_1 = this.ActiveDeviceController.FirmwareVersion
                            }
                        }
                    }
                };

                // Values come from the active controller at import time, not from the file, so
                // they match the controller the project now targets.
                var controllerTypeVariable = new DtmVariable
                {
                    name = "ControllerType",
                    descriptor = "System.String",
                    Value = new Value
                    {
                        Variant = new Variant
                        {
                            dataType = dataType.String,
                            StringData = new StringData
                            {
                                string_1 = this.ActiveDeviceController.ControllerType
                            }
                        }
                    }
                };

                // The value is "True" only when ControllerType starts with "V", otherwise "False".
                var isVKRCVariable = new DtmVariable
                {
                    name = "IsVKRC",
                    descriptor = "System.Boolean",
                    Value = new Value
                    {
                        Variant = new Variant
                        {
                            dataType = dataType.String,
                            StringData = new StringData
                            {
                                string_1 = this.ActiveDeviceController.ControllerType.StartsWith("V") ? "True" : "False"
                            }
                        }
                    }
                };

                // Add list of exported variables to ProfinetDevice xml.
                exportedVariables.Add(isVKRCVariable);
                // The new variables are appended after the kept ones, in this order: IsVKRC,
                // ControllerType, FirmwareVersion.
                exportedVariables.Add(controllerTypeVariable);
                exportedVariables.Add(firmwareVariable);
                // The list was a copy, so the array must be written back for the changes to reach
                // the XML.
                profinetDevice.dtm_FDT.DtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable = exportedVariables.ToArray();
            }
        }

        /// <summary>
        /// Adds a clone of the catalog communication DTM to the project root, then each device DTM
        /// under its first channel, in file order.
        /// </summary>
        internal void Create(LANDALIAProfinetDeviceExportImportRoot root)
        {
            // Catalog entries serve as templates. Cloning gives the project its own instance.
            var clone = this.GetProfinetCommunicationDtm() as ICloneable;
            if (clone == null)
            {
                throw new ProfinetImportException(Resources.Error_CommuncationDtmNotFound);
            }

            var communicationDtm = clone.Clone() as IDtmProxy;

            if (communicationDtm == null)
            {
                throw new ProfinetImportException(Resources.Error_UnableToCreateProfinetCommunicationDtm);
            }

            if (!this.FdtContainer.AddChild(
                this.FdtContainer.Project,
                communicationDtm))
            {
                throw new ProfinetImportException(Resources.Error_UnableToCreateProfinetCommunicationDtm);
            }

            // All devices go under the first child channel, so the communication DTM must expose
            // at least one.
            var parent = (IFdtChannelProxy)communicationDtm.Children[0];
            foreach (var profinetDevice in root.ProfinetDevice)
            {
                // Profinet master adapter
                if (profinetDevice.progId.Equals(
                        ProfinetCommunicationDtmProgId,
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    // The master entry from the file parameterises the new communication DTM. A
                    // file without one leaves the catalog defaults, since
                    // ValidateCountOfCommunicationDtms allows zero entries.
                    if (!communicationDtm.SetParameters(
                            profinetDevice.dtm_FDT.ToString()))
                    {
                        throw new ProfinetImportException(string.Format(
                            CultureInfo.CurrentUICulture,
                            Resources.Error_UnableToSetDeviceParameters,
                            communicationDtm.Name));
                    }
                }
                else if (profinetDevice.progId.Equals(
                             GenericProfinetDeviceDtmProgId,
                             StringComparison.InvariantCultureIgnoreCase))
                {
                    // The template is looked up by device type, the same match that
                    // ValidateDtmsInCatalog has already checked.
                    clone = this.GetDtmProxy(profinetDevice.dtm_FDT.fdt_DtmDeviceType) as ICloneable;
                    if (clone == null)
                    {
                        var version = profinetDevice.dtm_FDT.fdt_DtmDeviceType.VersionInformation;
                        throw new ProfinetImportException(string.Format(
                            CultureInfo.CurrentUICulture,
                            Resources.Error_DeviceDtmNotFound,
                            version.vendor,
                            version.name,
                            version.version));
                    }

                    var device = clone.Clone() as IDtmProxy;

                    if (device == null)
                    {
                        var version = profinetDevice.dtm_FDT.fdt_DtmDeviceType.VersionInformation;

                        throw new ProfinetImportException(string.Format(
                                              CultureInfo.CurrentUICulture,
                                              Resources.Error_UnableToCreateProfinetDeviceDtm,
                                              version.vendor,
                                              version.name,
                                              version.version));
                    }
                    // The device is added before its parameters are set, so a SetParameters
                    // failure leaves it in the project.
                    if (!this.FdtContainer.AddChild(parent, device))
                    {
                        var version = profinetDevice.dtm_FDT.fdt_DtmDeviceType.VersionInformation;
                        throw new ProfinetImportException(string.Format(
                                              CultureInfo.CurrentUICulture,
                                              Resources.Error_UnableToCreateProfinetDeviceDtm,
                                              version.vendor,
                                              version.name,
                                              version.version));
                    }

                    if (!device.SetParameters(profinetDevice.dtm_FDT.ToString()))
                    {
                        throw new ProfinetImportException(string.Format(
                            CultureInfo.CurrentUICulture,
                            Resources.Error_UnableToSetDeviceParameters,
                            device.Name));
                    }

                    // Without the option, the device keeps the name the clone came with.
                    if (this.SetDisplayName)
                    {
                        device.Name = profinetDevice.displayName;
                        this.FdtContainer.ForceProjectNodeNameChanged(device);
                    }
                }
            }
        }
        /// <summary>
        /// Removes every top-level communication DTM together with its subtree.
        /// </summary>
        internal void DeleteProfinetCommunicationDtms()
        {
            // We will work on reference set => make a copy
            var projectNodes =
                this.FdtContainer.Project.Children.ToArray();

            // Where is deferred, so the ToArray snapshot is what keeps the loop valid while Remove
            // changes Children.
            foreach (var childNode in projectNodes
                .Where(childNode => childNode.ProgId.Equals(
                                ProfinetCommunicationDtmProgId,
                                StringComparison.InvariantCultureIgnoreCase)))
            {
                // A failure aborts the import, and any DTMs removed before it stay removed.
                if (!this.FdtContainer.Project.Remove(childNode, true, true))
                {
                    throw new ProfinetImportException(
                        Resources.Error_UnableToDeleteCommunicationDtm);
                }
            }
        }

        internal void FireStateChanged()
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the first user-catalog device DTM whose type matches on manufacturer, device
        /// type, sub type, type information and description file name, or null. Only the file name
        /// is compared, case-insensitively, so "C:\a\x.xml" matches "D:\b\X.XML".
        /// </summary>
        internal IDtmProxy GetDtmProxy(DtmDeviceType dtmDeviceType)
        {
            foreach (var dtmProxy in this.FdtContainer.DtmCatalog.DtmTypes)
            {
                if (dtmProxy.ProgId.Equals(
                        GenericProfinetDeviceDtmProgId,
                        StringComparison.InvariantCultureIgnoreCase)
                        && dtmProxy.IsUserCatalogObject)
                {
                    // XmlDtmInfo is parsed anew for each catalog entry on every call.
                    var projectInfo =
                        SerializerHelper.Parse<DtmDeviceType>(dtmProxy.XmlDtmInfo);

                    if (projectInfo.manufacturerId == dtmDeviceType.manufacturerId
                        && projectInfo.deviceTypeId == dtmDeviceType.deviceTypeId
                        && projectInfo.subDeviceType.Equals(dtmDeviceType.subDeviceType)
                        && projectInfo.deviceTypeInformation.Equals(dtmDeviceType.deviceTypeInformation)
                        && Path.GetFileName(projectInfo.deviceTypeInformationPath).Equals(
                            Path.GetFileName(dtmDeviceType.deviceTypeInformationPath),
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        return dtmProxy;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the first user-catalog entry with the communication ProgId, or null. Other
        /// catalog entries are ignored.
        /// </summary>
        internal IDtmProxy GetProfinetCommunicationDtm()
        {
            foreach (var dtmProxy in this.FdtContainer.DtmCatalog.DtmTypes)
            {
                if (dtmProxy.ProgId.Equals(
                        ProfinetCommunicationDtmProgId,
                        StringComparison.InvariantCultureIgnoreCase)
                        && dtmProxy.IsUserCatalogObject)
                {
                    return dtmProxy;
                }
            }

            return null;
        }

        /// <summary>
        /// Only page 0 has a check. At index -1 this returns true, so Next is enabled there.
        /// </summary>
        internal bool Validate()
        {
            return this.currentPageIndex != 0 || this.ValidatePage1();
        }

        /// <summary>
        /// Allows zero or one master entry in the file, and throws on the second.
        /// </summary>
        internal void ValidateCountOfCommunicationDtms(
            LANDALIAProfinetDeviceExportImportRoot root)
        {
            // Check if there is only one communication DTM
            bool communicationDtmFound = false;
            foreach (var profinetDevice in root.ProfinetDevice )
            {
                if (!profinetDevice.progId.Equals(
                        ProfinetCommunicationDtmProgId,
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                if (communicationDtmFound)
                {
                    throw new ProfinetImportException(Resources.Error_MoreThanOneCommunicationDtm);
                }

                communicationDtmFound = true;
                continue;
            }
        }

        internal void ValidateDeviceDescriptions(
            LANDALIAProfinetDeviceExportImportRoot root)
        {
            foreach (var profinetDevice in root.ProfinetDevice)
            {
                // Only device entries name a description file.
                if (!profinetDevice.progId.Equals(GenericProfinetDeviceDtmProgId, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // Only the file name is kept. The exported directory is replaced by GsdmlPath, so
                // "C:\old\x.xml" is looked up as GsdmlPath\x.xml.
                var filename =
                    Path.GetFileName(
                        profinetDevice.dtm_FDT.fdt_DtmDeviceType.deviceTypeInformationPath);

                if (!File.Exists(Path.Combine(this.GsdmlPath, filename)))
                {
                    throw new ProfinetImportException(string.Format(
                        CultureInfo.CurrentUICulture,
                        Resources.Error_DeviceDescriptionFileNotFound,
                        filename));
                }
            }
        }

        /// <summary>
        /// Rejects display names that are already taken in the current project.
        /// </summary>
        internal void ValidateDisplaynameFree(
            LANDALIAProfinetDeviceExportImportRoot root)
        {
            // The check must be executed twice:
            // 1. The display name must not be used by a communication DTM(it is named as the net).
            // 2. For all project nodes(except communication) the device name must be unique.
            var communicationDtm = this.GetProfinetCommunicationDtm();

            foreach (var profinetDevice in root.ProfinetDevice)
            {
                // Only generic Profinet devices are relevant
                if (!profinetDevice.progId.Equals(GenericProfinetDeviceDtmProgId, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // Without a catalog communication DTM this part is skipped. ValidateDtmsInCatalog
                // rejects that case later anyway.
                if(communicationDtm != null)
                { 
                    // Check if display name is used by a communication DTM
                    // The communication net and the communication DTM have the same names
                    // => no other device should use the display name of dhe communication DTM.
                    if(profinetDevice.displayName.Equals(communicationDtm.Name))
                    {
                        throw new ProfinetImportException(string.Format(
                                    CultureInfo.CurrentUICulture,
                                    Resources.Error_DisplayNameAlreadyUsed,
                                    profinetDevice.displayName));
                    }
                }

                // Check if the display name is not used by other project nodes
                this.ValidateDisplaynameFree(this.FdtContainer.Project.Children, profinetDevice.displayName);
            }
        }
        /// <summary>
        /// Recursive, depth-first search. Communication DTM subtrees are skipped as a whole, since
        /// Finish deletes them and their devices before creating the new ones.
        /// </summary>
        internal void ValidateDisplaynameFree(IList<IProjectNode> projectNodes, string displayname)
        {
            foreach (var projectNode in projectNodes)
            {
                // Profinet communication DTM can be ignored;
                // It does not contain devices, just an interface for devices.
                if (projectNode.ProgId.Equals(ProfinetCommunicationDtmProgId))
                {
                    continue;
                }

                // Compared case-sensitively, so "Io1" and "io1" count as different names.
                if(projectNode.Name.Equals(displayname))
                {
                    throw new ProfinetImportException(string.Format(
                                CultureInfo.CurrentUICulture,
                                Resources.Error_DisplayNameAlreadyUsed,
                                displayname));
                }

                this.ValidateDisplaynameFree(projectNode.Children, displayname);
            }
        }

        /// <summary>
        /// Checks names only within the file. For example, two devices both named "io1" make the
        /// second one throw.
        /// </summary>
        internal void ValidateDisplaynameUnique(
            LANDALIAProfinetDeviceExportImportRoot root)
        {
            var generatedNames = new List<string>();

            foreach (var profinetDevice in root.ProfinetDevice)
            {
                // Only generic Profinet devices are relevant
                if (!profinetDevice.progId.Equals(
                         GenericProfinetDeviceDtmProgId,
                         StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // Every display name must be unique in the import file.
                if (generatedNames.Contains(profinetDevice.displayName))
                {
                    throw new ProfinetImportException(string.Format(
                                                          CultureInfo.CurrentUICulture,
                                                          Resources.Error_DisplayNameIsNotUnique,
                                                          profinetDevice.displayName));
                }

                generatedNames.Add(profinetDevice.displayName);
            }
        }

        internal void ValidateDtmsInCatalog(
            LANDALIAProfinetDeviceExportImportRoot root)
        {
            // Check if profinet communication DTM and all Profinet device DTMs are registered at the
            // DTM catalog.

            // Is communication DTM there?
            if (this.GetProfinetCommunicationDtm() == null)
            {
                throw new ProfinetImportException(Resources.Error_CommuncationDtmNotFound);
            }

            // Are all needed Profinet device DTMs already registered?
            foreach (var profinetDevice in root.ProfinetDevice)
            {
                // Check if the right profinet DTM is already registered as user catalog object
                if (!profinetDevice.progId.Equals(
                         GenericProfinetDeviceDtmProgId,
                         StringComparison.InvariantCultureIgnoreCase)
                         || this.GetDtmProxy(profinetDevice.dtm_FDT.fdt_DtmDeviceType) != null)
                {
                    continue;
                }

                var version = profinetDevice.dtm_FDT.fdt_DtmDeviceType.VersionInformation;

                throw new ProfinetImportException(string.Format(
                                                      CultureInfo.CurrentUICulture,
                                                      Resources.Error_DeviceDtmNotFound,
                                                      version.vendor,
                                                      version.name,
                                                      version.version));
            }
        }

        /// <summary>
        /// Only checks that the file exists. Content errors surface when Finish loads and checks
        /// the file.
        /// </summary>
        internal bool ValidatePage1()
        {
            return File.Exists(this.FileName);
        }

        /// <summary>
        /// After this check, every later step handles only the two known ProgIds.
        /// </summary>
        internal void ValidateProgIds(
            LANDALIAProfinetDeviceExportImportRoot root)
        {
            foreach (var profinetDevice in root.ProfinetDevice)
            {
                // Is there an unsupported device? Throw an exception if so.
                if (!profinetDevice.progId.Equals(
                        GenericProfinetDeviceDtmProgId,
                        StringComparison.InvariantCultureIgnoreCase)

                    && !profinetDevice.progId.Equals(
                        ProfinetCommunicationDtmProgId,
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new ProfinetImportException(string.Format(
                        CultureInfo.CurrentUICulture,
                        Resources.Error_InvalidProgId,
                        profinetDevice.progId));
                }
            }
        }
        #endregion Internal Methods
    }
}
