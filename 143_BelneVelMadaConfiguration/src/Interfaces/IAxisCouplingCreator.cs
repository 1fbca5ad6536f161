/*
 * Contract for creating axis couplings. A coupling can be made from two nodes and a factor, or
 * from an AxisCoupling together with access-right entries. An AxisCoupling can also be read back
 * from a controller's coupling connection.
 */
using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IAxisCouplingCreator
    {
        void CreateCoupling(IKinematicNode node1, IKinematicNode node2, Fra couplingFactor);

        void CreateCoupling(
            AxisCoupling axisCoupling, IList<AccessRightEntry> accessRightEntries);

        /// <summary>
        /// When a caller omits it, baseIndex is 1.
        /// </summary>
        AxisCoupling GetAxisCouplingFromConnection(
            IDeviceController controller, IAxisCouplingConnection couplingConnection, int baseIndex = 1);
    }
}
