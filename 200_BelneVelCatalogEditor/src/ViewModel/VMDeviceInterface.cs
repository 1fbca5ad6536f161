using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of a device interface: its name, the name of its PLC project and the KRL code it
    /// adds to the controller (functions for the SRC part, variables for the DAT part). The KRL code
    /// is kept in the interface's properties, so it is saved with the catalog.
    /// </summary>
    public class VMDeviceInterface : VMBase
    {
        /// <summary>
        /// Property path of the additional KRL functions
        /// </summary>
        public const string AdditionalFunctionsKrlProperty = "AdditionalFunctionsKrl";

        /// <summary>
        /// Property path of the additional KRL variables
        /// </summary>
        public const string AdditionalVariablesKrlProperty = "AdditionalVariablesKrl";

        public VMDeviceInterface(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
        }

        private IDeviceInterface DeviceInterface
        {
            get { return (IDeviceInterface)this.domainObject; }
        }

        public string DisplayName
        {
            get { return this.DeviceInterface.DisplayName; }
            set { this.SetPropertyOfObject("DisplayName", value); }
        }

        public string PLCProjectName
        {
            get { return this.DeviceInterface.PLCProjectName; }
            set { this.SetPropertyOfObject("PLCProjectName", value); }
        }

        public string AdditionalFunctionsKrl
        {
            get { return this.GetKrl(AdditionalFunctionsKrlProperty); }
            set { this.SetKrl(AdditionalFunctionsKrlProperty, value); }
        }

        public string AdditionalVariablesKrl
        {
            get { return this.GetKrl(AdditionalVariablesKrlProperty); }
            set { this.SetKrl(AdditionalVariablesKrlProperty, value); }
        }

        private string GetKrl(string path)
        {
            var root = this.DeviceInterface.PropertiesRoot;
            return root == null ? string.Empty : root.GetValue(path, string.Empty);
        }

        private void SetKrl(string path, string value)
        {
            // An unchanged text is not written, so leaving the box without editing changes nothing.
            if (this.GetKrl(path) == (value ?? string.Empty))
            {
                return;
            }

            using (var trans = new AtomsServices.OsTrans(this.objectStore, "Change property"))
            {
                this.DeviceInterface.PropertiesRoot.SetValue(path, value ?? string.Empty);
                trans.EndUpdate();
            }

            FirePropertyChanged(path);
        }
    }
}
