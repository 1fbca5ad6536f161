/*
 * Abstract base for kinematic machine services. It wraps one kinematic machine together with a
 * parameters factory and an environment context, all stored by the constructor and read-only after
 * that. Only a few members are implemented here: robot detection, axis index computation, node
 * lookup by position and the default end node. Each of these reads the wrapped machine's node list
 * or its robot flag. Every other member is virtual, so derived classes supply that behaviour.
 * GetAxisIndex depends on IsRobot, so overriding IsRobot also changes the offsets GetAxisIndex
 * produces.
 */
namespace BelneVel.MadaConfiguration.Model
{
    using System.Collections.Generic;
    using AtomsServices.ExtensionMethods;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.KrcTypes;

    public abstract class BaseMachineServices : IKinematicMachineServices
    {
        /// <summary>
        /// The wrapped machine. KinematicMachine returns this same reference and IsRobot reads its
        /// flag, so both describe the one machine given to the constructor.
        /// </summary>
        protected readonly IKinematicMachine EncapsulatedMachine;
        protected readonly IEnvironmentContext EnvironmentContext;
        /// <summary>
        /// Like EnvironmentContext, this is held for derived classes; none of the members
        /// implemented in this class read either of them.
        /// </summary>
        protected readonly IParametersFactory ParametersFactory;

        /// <summary>
        /// Stores the three references as passed, without checking them.
        /// </summary>
        protected BaseMachineServices(IKinematicMachine machine, IParametersFactory parameters, IEnvironmentContext environment)
        {
            EncapsulatedMachine = machine;
            ParametersFactory = parameters;
            EnvironmentContext = environment;
        }

        public virtual bool IsBaseKinematic => throw new System.NotImplementedException();

        public IKinematicMachine KinematicMachine => EncapsulatedMachine;

        public virtual bool ContainsKrcInterpolatorAxes()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns the node's position in the machine's node list plus baseIndex, adding six first
        /// for non-robot machines. Example: a node at position 2 with baseIndex 0 gives 2 on a
        /// robot and 8 on a non-robot machine; with baseIndex 10 the non-robot result is 18.
        /// </summary>
        public virtual int GetAxisIndex(IKinematicNode kinematicNode, int baseIndex = 0)
        {
            if (!IsRobot())
            {
                baseIndex += 6;
            }

            return KinematicMachine.KinematicNodes.IndexOf(kinematicNode) + baseIndex;
        }

        public virtual IEnumerable<IKinematicNode> GetAxisSequence()
        {
            throw new System.NotImplementedException();
        }

        public virtual IEnumerable<IKinematicNode> GetAxisWithDrives()
        {
            throw new System.NotImplementedException();
        }

        public virtual IEnumerable<IDrive> GetDriveSequence()
        {
            throw new System.NotImplementedException();
        }

        public virtual Frame GetErSysFrame(IKinematicMachine machine)
        {
            throw new System.NotImplementedException();
        }

        public virtual Frame GetErSysFrame()
        {
            throw new System.NotImplementedException();
        }

        public virtual ExKinType GetExKinType()
        {
            throw new System.NotImplementedException();
        }

        public virtual ExKinType GetExKinType(IKinematicNode endNode)
        {
            throw new System.NotImplementedException();
        }

        public virtual IKinematicNode GetKinematicEndNode()
        {
            // An empty node list yields null instead of asking the machine for its default end
            // node.
            if (KinematicMachine.KinematicNodes.Count > 0)
            {
                return KinematicMachine.GetDefaultEndnode();
            }
            return null;
        }

        /// <summary>
        /// No range check is made here. The index goes straight to the node list indexer, so it is
        /// a zero-based list position, not the offset value that GetAxisIndex returns.
        /// </summary>
        public IKinematicNode GetKinematicNode(int axisIndex)
        {
            return KinematicMachine.KinematicNodes[axisIndex];
        }

        public virtual IKinematicNodeGroup GetKinematicNodeGroup(KinematicGroupType groupType)
        {
            throw new System.NotImplementedException();
        }

        public virtual IKinematicRelationsResolver GetKinematicRelationsResolver()
        {
            throw new System.NotImplementedException();
        }

        public virtual int GetMachineIndex(int baseIndex = 0, bool ignoreRobot = false)
        {
            throw new System.NotImplementedException();
        }

        public virtual int GetKrcMachineIndex(int baseIndex = 0, bool ignoreRobot = false)
        {
            throw new System.NotImplementedException();
        }

        public virtual int GetMachineNumber()
        {
            throw new System.NotImplementedException();
        }

        public virtual Frame GetRobRootFrame(IKinematicMachine machine)
        {
            throw new System.NotImplementedException();
        }

        public virtual Frame GetRobRootFrame()
        {
            throw new System.NotImplementedException();
        }

        public virtual Frame GetRootFrame()
        {
            throw new System.NotImplementedException();
        }

        public virtual Frame GetRootFrame(IKinematicMachine machine)
        {
            throw new System.NotImplementedException();
        }

        public virtual bool HasDynamicModelConfigured()
        {
            throw new System.NotImplementedException();
        }

        public virtual bool IsLandaliaRobot()
        {
            throw new System.NotImplementedException();
        }

        public virtual bool IsRobRootKinematic()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Reads the flag from the wrapped machine on every call rather than caching it.
        /// </summary>
        public virtual bool IsRobot()
        {
            return EncapsulatedMachine.IsRobot;
        }

        public virtual bool IsRobotType(RobotType robotType)
        {
            throw new System.NotImplementedException();
        }

        public virtual bool IsRampStopApproved()
        {
            throw new System.NotImplementedException();
        }
    }
}
