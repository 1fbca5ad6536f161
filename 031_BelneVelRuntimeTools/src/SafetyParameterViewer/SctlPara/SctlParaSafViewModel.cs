/*
 * Backs the view of a SAF file holding SctlPara data. Initialize only stores the viewer component
 * and the external file, and every property derives from those lazily on first access. Root
 * deserializes the archived file once, and Header and Devices wrap its header and device records.
 * DeviceDescription is found separately: a revision is read from the controller's SafetyConfig
 * repository and passed to the component's description parser, and each device's parameter rows
 * are built from the result. Initialize must be called before any property is read.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;
using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;using Tmp = global::BelneVel.SafetyConfig.Common.BinarySerializerHelper;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    public class SctlParaSafViewModel : SafetyParameterViewModelBase
    {
        #region fields

        private DeviceDescription deviceDescription;
        private List<DeviceViewModel> devices;
        private IExternalFile externalSafFile;
        private HeaderViewModel header;
        private SctlParaRoot root;
        private SafetyParameterViewerComponent viewerComponent;

        #endregion

        #region properties

        public DeviceDescription DeviceDescription
        {
            get
            {
                if (this.deviceDescription == null)
                {
                    // The external file's parent must be a device controller; otherwise the cast
                    // yields null and GetRepository throws ArgumentNullException.
                    using (Stream stream = this.GetRepository(this.externalSafFile.Parent as IDeviceController).GetFile(SafetyConfigConstants.SafetyConfigDataFileName).OpenRead())
                    {
                        XPathDocument document = new XPathDocument(stream);

                        // Reads the DevDescrRevision element under SafetyConfigData as an unsigned
                        // integer. If the element is missing, SelectSingleNode returns null and
                        // this line throws NullReferenceException.
                        uint devDescrRevision = (uint)document.CreateNavigator().SelectSingleNode("//SafetyConfigData/DevDescrRevision").ValueAs(typeof(uint));

                        // Looks up the description by two fixed numeric identifiers plus the
                        // revision just read. If the parser returns null, the file is read again
                        // on the next access.
                        this.deviceDescription = this.viewerComponent.DeviceDescriptionParser.GetDevice(0x000060C8, 0x0000FFFE, devDescrRevision);
                    }
                }

                return this.deviceDescription;
            }
        }

        public List<DeviceViewModel> Devices
        {
            get
            {
                if (this.devices == null)
                {
                    this.devices = new List<DeviceViewModel>();

                    // One view model per device record, in file order.
                    foreach (Device device in this.Root.Devices)
                    {
                        this.devices.Add(new DeviceViewModel(this, device));
                    }
                }

                return this.devices;
            }
        }

        public HeaderViewModel Header
        {
            get
            {
                if (this.header == null)
                {
                    this.header = new HeaderViewModel(this.Root.Header);
                }

                return this.header;
            }
        }
        private SctlParaRoot Root
        {
            get
            {
                if (this.root == null)
                {
                    using (Stream stream = ExternalFilesUtilities.GetArchiveFile(this.externalSafFile, this.viewerComponent.ObjectStore).OpenRead())
                    {
                        this.root = Tmp.Deserialize<SctlParaRoot>(stream);
                    }
                }

                return this.root;
            }
        }

        #endregion

        #region methods

        public override void Initialize(SafetyParameterViewerComponent parent, IExternalFile externalFile)
        {
            this.viewerComponent = parent;
            this.externalSafFile = externalFile;
        }
        /// <summary>
        /// Runs a command that locates the controller's repository named "SafetyConfig" in the
        /// object store, and returns the folder it found.
        /// </summary>
        private IArchiveFolder GetRepository(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new System.ArgumentNullException("deviceController");
            }

            var cmd = new GetRepositoryForToolCommand(this.viewerComponent.ObjectStore, deviceController, "SafetyConfig");
            cmd.Execute();
            return cmd.Repository;
        }
        #endregion
    }
}
