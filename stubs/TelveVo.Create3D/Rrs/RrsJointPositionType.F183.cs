// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    public partial class RrsJointPositionType
    {
        /// <summary>Format of the axis values the controller sent.</summary>
        public int AxesFormat { get; set; }

        /// <summary>Bit mask of the axes the values belong to.</summary>
        public int AxesBitmask { get; set; }
    }
}
