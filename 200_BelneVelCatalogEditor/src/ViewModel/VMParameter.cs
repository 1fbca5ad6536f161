using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of a parameter description of a device interface: its name, its switching delays
    /// and its value (type and default value, through <see cref="Value"/>).
    /// </summary>
    public class VMParameter : VMBase
    {
        public VMParameter(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            var parameter = this.Parameter.Parameter;
            this.Value = parameter == null ? null : new VMDomainProperty(parameter, objectStore, atomsServices);
        }

        private IParameterDescription Parameter
        {
            get { return (IParameterDescription)this.domainObject; }
        }

        public string DisplayName
        {
            get { return this.Parameter.DisplayName; }
            set { this.SetPropertyOfObject("DisplayName", value); }
        }

        public string UpDelay
        {
            get { return this.Parameter.UpDelay; }
            set { this.SetPropertyOfObject("UpDelay", value); }
        }

        public string DownDelay
        {
            get { return this.Parameter.DownDelay; }
            set { this.SetPropertyOfObject("DownDelay", value); }
        }

        /// <summary>
        /// The parameter's value property (null when the description has none)
        /// </summary>
        public VMDomainProperty Value { get; private set; }
    }
}
