// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IDegreeOfFreedom
    {
        ISimComponent Component { get; }
        DegreeOfFreedom JogDegreeOfFreedom { get; }

        ISimNode Link { get; }
        double Value { get; set; }

        JointType JointType { get; }
    }
}
