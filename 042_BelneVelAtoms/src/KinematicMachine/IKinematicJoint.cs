using Syritia.ObjectStore.DomainObjects;
using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using BelneVel.Atoms.Device;
using System.ComponentModel;

namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// A joint is a particularly kind of a model element which appears to be the smallest part in a kinematic machine algorithm.
    /// </summary>
    [Obsolete("Obsolete since WoV 3.0")]
    [CLSCompliant(false)]
    public interface IKinematicJoint : INamedDomainObject
    {
        /// <summary>
        /// Obsolete joint model; since WoV 3.0 node and drive data take its place.
        /// </summary>
        [Persistent()]
        double CurrentValue { get; set; }

        [Persistent()]
        double InitialValue { get; set; }

        [KeepImplementation()]
        [CLSCompliant(false)]
        IKinematicMachine KinematicMachine { get; }

        [Composition(CompositionRole.Target)]
        IKinematicNode KinematicNode { get; }

        [Persistent()]
        double LagTime { get; set; }

        /// <summary>
        /// Superseded by AxisType, which distinguishes linear, rotatory and endless axes.
        /// </summary>
        [Persistent()]
        [Obsolete("Use property AxisType", false)]
        bool Linear { get; set; }

        [Persistent()]
        AxisTypeEnum AxisType { get; set; }

        [Persistent()]
        double MaxAcceleration { get; set; }

        [Persistent()]
        double MaxDeceleration { get; set; }

        [Persistent()]
        double MaxSpeed { get; set; }

        /// <summary>
        /// The limits are stored as strings, not doubles, so callers must parse them before numeric
        /// use.
        /// </summary>
        [Persistent()]
        string MaxValue { get; set; }

        [Persistent()]
        string MinValue { get; set; }

        [Persistent()]
        double SettleTime { get; set; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IMadaParameter> MachineData { get; }

        /// <summary>
        /// Chn for $NUM_MASTER_CHN <= $NUM_MASTER_CHN < $NUM_SLAVE_CHN
        /// </summary>
        [Persistent()]
        string SupplyChannel { get; set; }

        /// <summary>
        /// Drives owned by the joint; deleting the joint removes them.
        /// </summary>
        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDrive> Drives { get; }

        /// <summary>
        /// Bus-Adresse des Antriebsverstärkers am K-Bus.
        /// </summary>
        [Persistent()]
        string DriveID { get; set; }

        /// <summary>
        /// Antriebsregelung ist als Steuerung (“StandAlone”), Position-Master,
        /// Position-Slave oder Torque-Slave einzustellen.
        /// </summary>
        [Persistent()]
        AxisModeExecution AxisMode { get; set; }

        /// <summary>
        /// Persisted flag that sets whether the joint runs in simulation.
        /// </summary>
        [Persistent()]
        bool Simulation { get; set; }

        [Persistent()]
        bool Coupling { get; set; }
    }
}
