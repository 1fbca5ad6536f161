/*
 * Domain object for a drive composed by a kinematic node. It owns exactly one motor, one sensor
 * and one servo, and may own further slave drives, forming a master-to-slave tree.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// A drive provides the characteristics of the motor and servodrive of single axes.
    /// </summary>
    public interface IDrive : INamedDomainObject, IProductData
    {
        [Composition(CompositionRole.Target)]
        IKinematicNode KinematicNode { get; } 

        [Composition(1, 1), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IMotor Motor
        { get; set; }

        [Composition(1, 1), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        ISensor Sensor
        { get; set; }

        [Composition(1, 1), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IServo Servo
        { get; set; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor)), Obsolete("Obsolete since WoV 3.0")]
        IDomainObjectList<IMadaParameter> MachineData { get; }

        /// <summary>
        /// Slave drives are themselves drives, so each can own its own motor, sensor, servo and
        /// slaves.
        /// </summary>
        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDrive> SlaveDrives { get; }

        /// <summary>
        /// Method form next to the KinematicNode back-reference, marked KeepImplementation like
        /// IKinematicNode.GetDrives.
        /// </summary>
        [KeepImplementation()]
        IKinematicNode GetNode();
    }
}
