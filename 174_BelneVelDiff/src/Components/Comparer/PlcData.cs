/*
 * Wraps a controller as the top PLC node, which PlcDataTypedComparer splits into project and
 * configuration parts; ToString returns the fixed display name.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.Diff.Components.Comparer
{
    public class PlcData
    {
        public PlcData(IDeviceController controller)
        {
            Controller = controller;
        }

        public IDeviceController Controller { get; private set; }

        public string DisplayName
        {
            get { return "SPS"; }
        }

        public override string ToString()
        {
            return DisplayName;
        }

    }
}
