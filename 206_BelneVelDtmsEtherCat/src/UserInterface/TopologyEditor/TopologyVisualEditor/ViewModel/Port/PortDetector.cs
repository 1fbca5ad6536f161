/*
 * Gives each port letter present in a physics string a side of the device symbol, and later finds
 * the port on a given side. CalcPortPositionDict must run before GetPortForPosition, which returns
 * null for any side not in the map. When a preferred side is already taken, the port moves on to
 * the next free PinDirection.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using Interfaces;
    using LayoutCalculator;

    public class PortDetector : IPortDetector
    {
        private readonly string physics;
        private readonly Dictionary<PinDirection, PortChar> portPositionToPortCharDict = new Dictionary<PinDirection, PortChar>();

        public PortDetector(string physics)
        {
            this.physics = physics;
        }

        public void CalcPortPositionDict()
        {
            // Each PortChar value serves as an index into physics, and values at or past its
            // length are skipped, so a shorter string yields fewer ports.
            foreach (var portCh in
                Enum.GetValues(typeof(PortChar)).Cast<int>().Where(x => x < physics.Length))
            {
                var physic = physics[portCh];
                // A space marks a position with no port.
                if (physic != ' ')
                {
                    var portPosition = InitPortPositionFromPortChar(portCh, physic);
                    this.portPositionToPortCharDict.Add(
                        portPosition,
                        (PortChar)portCh);
                }
            }
        }

        public IDevicePortViewModel GetPortForPosition(IPortsCollection<IConfiguredPortViewModel> availablePorts, PinDirection portPosition)
        {
            if (!this.portPositionToPortCharDict.ContainsKey(portPosition))
            {
                return null;
            }

            var portChar = this.portPositionToPortCharDict[portPosition];
            // The port is found by PortData.Name equal to the letter, and null comes back if none
            // matches.
            return availablePorts.FirstOrDefault(x => ((IEtherCatConfiguredPortViewModel)x)?.PortData.Name == portChar.ToString());
        }

        private PinDirection CorrectPortPositionIfNeed(PinDirection portPosition)
        {
            // Steps to the next PinDirection value, wrapping from past Left back to Top, until one
            // is not yet taken.
            while (this.portPositionToPortCharDict.ContainsKey(portPosition))
            {
                portPosition++;
                if (portPosition > PinDirection.Left)
                {
                    portPosition = PinDirection.Top;
                }
            }

            return portPosition;
        }

        /// <summary>
        /// A and B depend on their physics character while C and D have fixed preferences. With
        /// physics "EE E", A takes Left and B takes Right. D then finds Left taken and wraps to
        /// Top.
        /// </summary>
        private PinDirection InitPortPositionFromPortChar(int portCh, char physic)
        {
            PinDirection portPosition;
            switch ((PortChar)portCh)
            {
                case PortChar.A:
                    portPosition = physic == 'Y' ? PinDirection.Top : PinDirection.Left;
                    break;
                case PortChar.B:
                    portPosition = physic == 'Y' ? PinDirection.Bottom : PinDirection.Right;
                    break;
                case PortChar.C:
                    portPosition = PinDirection.Right;
                    break;
                case PortChar.D:
                    portPosition = PinDirection.Left;
                    break;
                default:
                    // Only A to D have a side; any other PortChar value throws.
                    throw new ArgumentOutOfRangeException();
            }

            return this.CorrectPortPositionIfNeed(portPosition);
        }
    }
}
