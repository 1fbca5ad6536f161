// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    internal sealed partial class HostProperty
    {
        public PropertyConstraintType ConstraintType { get; set; }

        public bool IsPersistent { get; set; } = true;

        public int Order { get; set; }

        public double UnitMagnitude { get; private set; } = 1.0;

        public void SetUnitMagnitude(double magnitude) => this.UnitMagnitude = magnitude;
    }
}
