using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Action Description for the Add-Device-Controller action
    /// </summary>
    public class AddDeviceControllerAction : AddObjectStoreAction
    {
        /// <summary>
        /// Basic Constructor 
        /// </summary>
        /// <param name="mapping">The mapping of the controller</param>
        /// <param name="kssMapping">The mapping of the KSS</param>
        /// <param name="executionOrder">Execution order</param>
        public AddDeviceControllerAction(ElementMapping mapping, ElementMapping kssMapping, ActionExecutionOrder executionOrder = ActionExecutionOrder.DeviceController)
            : base(mapping, "Cell", executionOrder)
        {
            // The KSS mapping is kept separately; the base mapping describes the controller
            // itself.
            KssMapping = kssMapping;
        }

        /// <summary>
        ///     Firmware Version
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Static id to address the controller mapping
        /// </summary>
        public override string Id { get { return "Controller"; } }

        /// <summary>
        ///     Mapping for the KSS
        /// </summary>
        public ElementMapping KssMapping { get; private set; }

        /// <summary>
        /// Material Number of the controller
        /// </summary>
        public string MaterialNumber => GetParameter("MaterialNumber");

        /// <summary>
        /// Serial number of the controller
        /// </summary>
        public string SerialNumber => GetParameter("SerialNumber");

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $@"Add DeviceController ""{Catalog}\{Name}"" ({FirmwareVersion})";
        }
    }
}
