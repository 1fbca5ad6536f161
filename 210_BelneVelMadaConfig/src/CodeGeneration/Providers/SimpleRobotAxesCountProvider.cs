using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// Counts the axes of a robot: axes without a drive of their own are linked axes, the rest are controlled.
    /// </summary>
    public class SimpleRobotAxesCountProvider : IKinematicMachineInformationProvider
    {
        private const ushort ExternalAxesCount = 6;

        public IKinematicMachine KinematicMachine { get; private set; }

        public int AxesCount
        {
            get { return this.KinematicMachine.KinematicNodes.Count; }
        }

        public int LinkedAxesCount
        {
            get { return this.GetLinkedAxes().Count(); }
        }

        public int ControlledAxesCount
        {
            get { return this.AxesCount - this.LinkedAxesCount; }
        }

        /// <summary>
        /// Robots with four or five controlled axes are palletizers; all others count as six-axis robots.
        /// </summary>
        public RobotTypeEnum RobotType
        {
            get
            {
                switch (this.ControlledAxesCount)
                {
                    case 4:
                        return RobotTypeEnum.FourAxesPa;
                    case 5:
                        return RobotTypeEnum.FiveAxesPa;
                    default:
                        return RobotTypeEnum.SixAxes;
                }
            }
        }

        public void SetKinematicMachine(IKinematicMachine machine)
        {
            this.KinematicMachine = machine;
        }

        public IEnumerable<IKinematicNode> GetLinkedAxes()
        {
            return this.KinematicMachine.KinematicNodes.Where(node => node.Joint != null && node.Joint.Drives.Count == 0);
        }

        /// <summary>
        /// External axis n defaults to the drive channel after the robot's controlled axes plus n.
        /// </summary>
        public Dictionary<ushort, ushort> GetExtAxDefaultChannels()
        {
            var channels = new Dictionary<ushort, ushort>();
            for (ushort axis = 1; axis <= ExternalAxesCount; axis++)
            {
                channels.Add(axis, (ushort)(this.ControlledAxesCount + axis));
            }

            return channels;
        }
    }
}
