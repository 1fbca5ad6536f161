/*
 * Answers cooperation questions between controllers. It gives an index for a pair of local and
 * remote controllers and maps a remote TCP reference to its local reference pin. It also
 * classifies TCP references, or a geometric TCP, as reference pins, local or remote.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using Atoms.Device;
    using Atoms.PhysicalObject;

    public interface ICooperationManager
    {
        #region methods

        /// <summary>
        /// The two controllers are passed as local then remote, so swapping the arguments asks
        /// about the other direction.
        /// </summary>
        int GetCooperationIndex(IDeviceController localController, IDeviceController remoteController);

        ITcpReference GetLocalReferencePin(
            ITcpReference remoteTcpReference);

        bool IsLocalReferencePin(ITcpReference tcpReference);
        bool IsReferencePin(ITcpReference tcpReference);
        bool IsReferencePin(Atoms.Kinematic.IGeometricTcp tcp);
        bool IsRemoteReferencePin(ITcpReference tcpReference);

        #endregion
    }
}
