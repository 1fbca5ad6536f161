using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Bus = global::BelneVel.SafetyConfig.Common.SafFileSerializer.UserPdi.Bus;
using BusDeviceDefinition = global::BelneVel.SafetyConfig.Common.SafFileSerializer.UserPdi.BusDeviceDefinition;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.UserPdi
{
    /// <summary>
    /// Binding wrapper around one bus of a UserPdi file: its header (name, driver, number of device
    /// definitions) and its device definitions.
    /// </summary>
    public class BusViewModel : INotifyPropertyChanged
    {
        private readonly Bus bus;

        public BusViewModel(Bus bus)
        {
            this.bus = bus;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string BusName
        {
            get
            {
                return this.bus.Header.BusName;
            }
            set
            {
                if (this.bus.Header.BusName != value)
                {
                    this.bus.Header.BusName = value;
                    this.OnPropertyChanged("BusName");
                }
            }
        }

        public ushort BusDriver
        {
            get
            {
                return this.bus.Header.BusDriver;
            }
            set
            {
                if (this.bus.Header.BusDriver != value)
                {
                    this.bus.Header.BusDriver = value;
                    this.OnPropertyChanged("BusDriver");
                }
            }
        }

        public ushort NumberOfBusDeviceDefinitions => this.bus.Header.NumberOfBusDeviceDefinitions;

        /// <summary>The bus's device definitions (name, address, PDI offsets, identity, communication descriptions).</summary>
        public IList<BusDeviceDefinition> BusDeviceDefinitions => this.bus.BusDeviceDefinitions ?? new List<BusDeviceDefinition>();

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
