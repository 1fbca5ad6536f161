// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>One joint value of an RRS target.</summary>
    public class RrsJointTarget
    {
        public RrsJointTarget(bool isEnabled, double absoluteValue, JointType typeOfJoint)
        {
            this.IsEnabled = isEnabled;
            this.AbsoluteValue = absoluteValue;
            this.TypeOfJoint = typeOfJoint;
        }

        /// <summary>How the joint moves.</summary>
        public enum JointType
        {
            Revolute,
            Prismatic
        }

        public bool IsEnabled { get; }

        public double AbsoluteValue { get; }

        public JointType TypeOfJoint { get; }
    }
}
