/*
 * Lists a joints position in the property grid: first the reflected KinematicMachine name row,
 * then one editable axis row for each node position in Positions.
 */
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class JointsPositionWrapper :
        NamedDomainObjectTypeDescriptorWrapper<IJointsPosition>
    {

        public JointsPositionWrapper(IJointsPosition originalObject)
            : base(originalObject)
        {
        }

        public string KinematicMachine
        {
            get { return OriginalObject.KinematicMachine.DisplayName; }
        }

        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            foreach (IKinematicNodePosition kinematicNodePosition in OriginalObject.Positions)
            {
                // The rows follow the order of Positions; an empty set adds no axis rows.
                pdc.Add(new PropertyDescriptorAxis(kinematicNodePosition));
            }
        }
    }
}
