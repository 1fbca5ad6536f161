// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The degree of freedom of a kinematic node.</summary>
    public partial interface IDof
    {
        string Name { get; }
        double Value { get; set; }
        DegreeOfFreedom JogDegreeOfFreedom { get; }
        double DegreeOfFreedomSign { get; }
        JointAxis JointAxis { get; }
    }
}
