using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    /// <summary>
    /// Diagram node for a fieldbus device, whose four side ports are derived from each port's
    /// Physic property.
    /// </summary>
    public class GenericDtmViewModel : NodeViewModel, IDtmViewModel
    {
        public GenericDtmViewModel(IFieldBusNode fieldBusNode, IMadaConnectionManager connectionManager) : base(connectionManager, fieldBusNode)
        {
            this.fieldBusNode = fieldBusNode;
            Text = fieldBusNode.DisplayName;
            fieldbusPropertiesNode = this.fieldBusNode.PropertiesRoot;
            this.fieldBusNode.ObjectChanged += OnFieldbusNodeChanged;
            etherCatExtension = " (EtherCat)";
            ebusExtension = " (EBus)";
        }

        public string TopPort
        {
            get
            {
                // Connector port is PortA when plugged into EtherCat port and Port D is not present
                // If PortD is present, PortA is only used for connecting a DTM to ethercat (and ParameterRouting device), 
                // no other connectors can be connected.
                var phyPortA = GetPhysic("PortA");
                // Connector port is PortD when plugged into EtherCat port and Port A is not present.
                // If PortA is present, PortD is only used for connecting a DTM to ethercat, no other connectors can be connected
                var phyPortD = GetPhysic("PortD");
                // A missing PortA hides the top port entirely, even if PortD exists.
                if (phyPortA == ' ')
                    return null;
                if (phyPortA == 'Y')
                    return "PortA";
                // Any PortA value other than 'Y' falls back to PortD when it exists.
                if (phyPortD != ' ')
                    return "PortD";
                return null;
            }
        }

        public string TopPortTooltip => GetTooltip(TopPort);

        public bool Deletable => false;

        public string RightPort
        {
            get
            {
                // Connector port is PortB when plugged into Ebus port -> target device (ParameterRouting device) can only be connected at PortB
                if (GetPhysic("PortB") == 'K')
                    return "PortB";
                // Connector port is PortC when plugged into Ebus port
                // Devices which are plugged into Ebus port (devices with port B) can connected to port C (daisy chain behavior)
                // The only exception is the DTM of the ParamterRouting devices, which cannot have any successors.
                var phyPortC = GetPhysic("PortC");
                // 'K' on PortB takes priority; otherwise any present PortC is used.
                if (phyPortC != ' ')
                    return "PortC";
                return null;
            }
        }

        public string RightPortTooltip => GetTooltip(RightPort);

        public string BottomPort
        {
            get
            {
                // Connector port is PortB when plugged into ethercat port and Port C is not present
                // If PortC is present, PortB is only used for connecting a DTM to ethercat, 
                // no other connectors can be connected
                var phyPortB = GetPhysic("PortB");
                // Connector port is PortC when plugged into ethercat port and Port B is not present. 
                // If PortB is present, PortC is only used for connecting a DTM to ethercat, 
                // no other connectors can be connected
                var phyPortC = GetPhysic("PortC");
                // Mirrors TopPort: PortB plays the role of PortA and PortC the role of PortD.
                if (phyPortB == ' ')
                    return null;
                if (phyPortB == 'Y')
                    return "PortB";

                if (phyPortC != ' ')
                    return "PortC";
                return null;
            }
        }

        public string BottomPortTooltip => GetTooltip(BottomPort);

        public string LeftPort
        {
            get
            {
                // Connector port is PortA when plugged into Ebus port -> target device (ParameterRouting device) can only be connected at PortA
                var phyPortA = GetPhysic("PortA");
                if (phyPortA == 'K')
                    return "PortA";
                // Connector port is Port D when plugged into Ebus port
                // Devices which are plugged into Ebus port (devices with port A) can connected to port D (daisy chain behavior)
                // The only exception is the DTM of the ParamterRouting devices, which cannot have any successors.
                var phyPortD = GetPhysic("PortD");
                // Mirrors RightPort, with PortA and PortD in place of PortB and PortC.
                if (phyPortD != ' ')
                    return "PortD";
                return null;
            }
        }

        public string LeftPortTooltip => GetTooltip(LeftPort);

        public bool IsPositionSensor => false;

        public bool IsForceSensor => false;

        /// <summary>
        /// Returns ' ' when the port has no Physic property, which is how the port getters tell an
        /// absent port.
        /// </summary>
        public char GetPhysic(string port)
        {
            IPropertyDescription prop = fieldbusPropertiesNode.GetProperty(port + @"\Physic");
            if (prop == null)
                return ' ';
            // The cast assumes the property value is boxed as a char and will throw otherwise.
            return (char)prop.Value;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The event is detached only on explicit disposal, not from a finalizer.
            if (!disposing)
                return;
            if (fieldBusNode != null)
                fieldBusNode.ObjectChanged -= OnFieldbusNodeChanged;
        }

        private void OnFieldbusNodeChanged(object sender, Syritia.ObjectStore.Model.ObjectChangedEventArgs e)
        {
            // Only Set alterations refresh the label from DisplayName.
            if (e.AlterationType == Syritia.ObjectStore.Model.AlterationType.Set)
                Text = fieldBusNode.DisplayName;
        }

        private string GetTooltip(string port)
        {
            if (string.IsNullOrEmpty(port))
                return null;
            // Only 'K' is labeled EBus; every other Physic value, including ' ', is labeled
            // EtherCat.
            if (GetPhysic(port) != 'K')
                return port + etherCatExtension;

            return port + ebusExtension;
        }

        private readonly string ebusExtension;
        private readonly string etherCatExtension;
        private readonly IFieldBusNode fieldBusNode;
        private readonly IPropertiesNode fieldbusPropertiesNode;
    }
}
