/*
 * Wraps a controller as the settings node compared under PlcData. It has the same shape as
 * PlcProject, and ToString gives "MP NoChecksum" while CheckSum is null.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.Diff.Components.Comparer
{
    public class PlcConfiguration
    {
        public PlcConfiguration(IDeviceController controller)
        {
            Controller = controller;
        }

        public IDeviceController Controller { get; set; }

        public string DisplayName
        {
            get { return "SPS-Project"; }
        }

        public string CheckSum { get; set; }

        public override string ToString()
        {
            return string.Format("MP {0}", CheckSum ?? "NoChecksum");
        }
    }
}
