namespace BelneVel.AtomsServices
{
    using System;
    using System.Linq;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;

    /// <summary>
    /// Answers the cooperation questions of controllers working together in a robo team: the
    /// index a partner controller has, and which TCP references are reference pins.
    /// </summary>
    public sealed class CooperationManager : ICooperationManager
    {
        private static readonly Lazy<CooperationManager> Instance = new Lazy<CooperationManager>(() => new CooperationManager());

        private CooperationManager()
        {
        }

        public static ICooperationManager GetInstance()
        {
            return Instance.Value;
        }

        /// <summary>
        /// A controller has index 1 for itself; its partners are numbered from 2 upward in the
        /// order of the team's controllers, leaving the local controller out.
        /// </summary>
        public int GetCooperationIndex(IDeviceController localController, IDeviceController remoteController)
        {
            if (Equals(localController, remoteController))
            {
                return 1;
            }

            var team = localController.Team;
            if (team != null)
            {
                int index = 1;
                foreach (var controller in team.Controllers.Where(c => !Equals(c, localController)))
                {
                    index++;
                    if (Equals(controller, remoteController))
                    {
                        return index;
                    }
                }
            }

            throw new InvalidOperationException("The controllers are not in the same robo team.");
        }

        /// <summary>
        /// The reference pin of the reference's own controller, held beside the remote one.
        /// </summary>
        public ITcpReference GetLocalReferencePin(ITcpReference remoteTcpReference)
        {
            var geometricState = remoteTcpReference?.GeometricState;
            return geometricState?.TcpReferences.FirstOrDefault(this.IsLocalReferencePin);
        }

        public bool IsLocalReferencePin(ITcpReference tcpReference)
        {
            return this.IsReferencePin(tcpReference) && Equals(tcpReference.Controller, tcpReference.ReferencedController);
        }

        public bool IsReferencePin(ITcpReference tcpReference)
        {
            return tcpReference?.Tcp != null && this.IsReferencePin(tcpReference.Tcp);
        }

        public bool IsReferencePin(IGeometricTcp tcp)
        {
            return tcp != null && tcp.IsRefPin();
        }

        public bool IsRemoteReferencePin(ITcpReference tcpReference)
        {
            return this.IsReferencePin(tcpReference) && !Equals(tcpReference.Controller, tcpReference.ReferencedController);
        }
    }
}
