using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Resolvers
{
    internal partial class RobotJointProperty
    {
        /// <summary>A joint property of the position with nothing to do after an update.</summary>
        public RobotJointProperty(IProperty originalProperty, IPositionFrame position)
            : this(originalProperty, position, null)
        {
        }
    }
}
