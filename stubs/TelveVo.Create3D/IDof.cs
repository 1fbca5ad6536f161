// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The degree of freedom of a kinematic node.</summary>
    public partial interface IDof : IPropertyContainer
    {
        string Name { get; }
        double Value { get; set; }
        DegreeOfFreedom JogDegreeOfFreedom { get; }
        double DegreeOfFreedomSign { get; }
        JointAxis JointAxis { get; }

        /// <summary>The lower joint limit (degrees for rotational joints, millimetres for translational ones).</summary>
        double MinLimit { get; }
        double MaxLimit { get; }
        JointType JointType { get; }
        /// <summary>The node the joint moves.</summary>
        ISimNode Link { get; }
    }
}
