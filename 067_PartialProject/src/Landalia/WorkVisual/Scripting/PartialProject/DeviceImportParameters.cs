/*
 * Options for device and partial project imports: requested first I/O index per signal kind (null,
 * zero or negative means no shift), conflict overwriting, and device stack handling.
 */
namespace Landalia.WorkVisual.Scripting.PartialProject
{
    public class DeviceImportParameters
    {
        public static DeviceImportParameters Default => new DeviceImportParameters();

        public int? AnalogInputsIndex { get; set; }
        
        public int? AnalogOutputsIndex { get; set; }

        public int? DigitalInputsIndex { get; set; }

        public int? DigitalOutputsIndex { get; set; }

        public bool OverwriteConflictingConnections { get; set; }

        public bool ImportProfinetDeviceStackSettings { get; set; } = true;
    }
}
