/*
 * Wraps a controller as the MP project node. PlcProjectTypedComparer stores the folder checksum in
 * CheckSum, and ToString shows "MP " followed by it, or "MP NoChecksum" while it is null.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.Diff.Components.Comparer
{
    public class PlcProject
    {
        public PlcProject(IDeviceController controller)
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
