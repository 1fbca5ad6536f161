using System.ComponentModel;
using LanviTix.BrakeTest.Enums;
using BelneVel.Atoms.KinematicMachine;

namespace LanviTix.BrakeTest.Interfaces
{
    public interface IKinematicNodeAdapter : INotifyPropertyChanged
    {
        /// <summary>
        /// Object corresponding to each of the axes/nodes of selected robot (that can be directly edited inside propertiesRoot).
        /// </summary>
        IKinematicNode KinematicNode { get; }

        /// <summary>
        /// Name of axis eg. 'A 1' or 'E 7'.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Type of the axis eg. 'L i n e a r' or 'R o t a t o r y'.
        /// </summary>
        AxisType AxisType { get; }

        /// <summary>
        /// Describes if axis can be edited. Axis can be edited as long as these conditions are met :
        /// -- it is 'not E x t e r n a l' ( as expression suggests )
        /// -- it is 'not S i m u l a t e d' in relation to current state of 'S i m u l a t o r' property .
        /// </summary>
        bool IsEditable { get; }

        /// <summary>
        /// Brake test activation flag with current and active values evolved around it.
        /// </summary>
        IBrakeTestProperty<bool> IsBrakeTestEnabled { get; }
    }
}
