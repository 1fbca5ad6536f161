/*
 * Backs the view of an SctlParaSg file. Initialize extracts the external file to a directory on
 * disk and creates a parameter value service over that directory. The single device view model
 * then reads everything through that service. The header is built from fixed values. Dispose
 * releases the extracted directory resource, so it relies on Initialize having run first.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlParaSg
{
    public class SctlParaSgViewModel : SafetyParameterViewModelBase
    {
        #region fields

        private List<DeviceViewModel> devices;
        private HeaderViewModel header;
        private IParameterValueService parameterValueService;
        private IDirectoryResource uniqueFilePathResource;

        #endregion

        #region properties

        public List<DeviceViewModel> Devices
        {
            get
            {
                if (this.devices == null)
                {
                    this.devices = new List<DeviceViewModel>();

                    // The list always holds exactly one device, which shares the service created
                    // in Initialize.
                    this.devices.Add(new DeviceViewModel(this.parameterValueService));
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
                    // Fixed values: revision 0, language id 0 and device count 1, with constant
                    // text for the language and the description.
                    this.header = new HeaderViewModel(0, 0, "TODO: Lang-String", 1, "TODO: Description");
                }

                return this.header;
            }
        }

        #endregion

        public override void Dispose()
        {
            // The resource is created in Initialize, so this requires Initialize to have run.
            this.uniqueFilePathResource.Dispose();

            base.Dispose();
        }

        public override void Initialize(SafetyParameterViewerComponent parent, IExternalFile externalFile)
        {
            var viewerComponent = parent;
            this.uniqueFilePathResource = this.ExtractFileToDisc(externalFile, viewerComponent.ObjectStore);
            this.parameterValueService = this.CreateParameterValueService(this.uniqueFilePathResource.DirectoryPath);
        }
    }
}
