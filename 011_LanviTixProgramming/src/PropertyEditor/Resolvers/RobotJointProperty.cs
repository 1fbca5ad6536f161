/*
 * Property descriptor for one robot joint of a position frame that writes to the frame rather than
 * to the wrapped property. Reading returns the base value. Setting rebuilds the joint set from the
 * frame, changes one joint and refills the position, then runs the afterUpdate callback.
 */
using System;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.DataModel;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Resolvers
{
    internal partial class RobotJointProperty: SimPropertyDescriptor
    {
        private readonly IPositionFrame position;
        private readonly Action afterUpdate;

        public RobotJointProperty(IProperty originalProperty, IPositionFrame position, Action afterUpdate): base(originalProperty)
        {
            this.position = position;
            this.afterUpdate = afterUpdate;
            this.SetVisible();
        }

        public override object Value { get => base.Value; set => SetNewRobotJointValue(value); }

        private void SetNewRobotJointValue(object value)
        {
            IKrlE6Axis joints = position.ToKrlModelJoints(position.GetPositionParts());

            // The joint is looked up by the wrapped property's name. The other joints keep the
            // values just read from the frame.
            joints[OriginalProperty.Name] = value;

            position.FillPosition(joints);

            afterUpdate?.Invoke();
        }
    }
}
