/*
 * Contract for a drive channel that is itself a list of kinematic node wrappers and carries the
 * settings its axes share. Identity, group name, axis file, start index and MessageDisable are
 * read-only here; the other settings are writable.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.FileModel.NGAxis;
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    public interface IDriveChannel : IList<IKinematicNodeWrapper>
    {
        int DriveChannelId { get; }

        string AxisGroupName { get; }

        int ControllerTypeId { get; set; }

        string AxisFile { get; }

        int ExternalAxisStartIndex { get; }

        axisMode AxisMode { get; set; }

        AxisTypeEnum AxisType { get; set; }

        bool Simulation { get; set; }

        int SupplyChannel { get; set; }

        uint MessageDisable { get; }

        bool InversionPosition { get; set; }

        bool InversionVelocity { get; set; }

        bool InversionTorque { get; set; }

        bool Coupling { get; set; }

        double ActValue { get; set; }

        double CmdValue { get; set; }

        axisType DriveType { get; set; }

        /// <summary>
        /// In DriveChannel the name is "E" plus start index plus list position, and a node that is
        /// not a member throws.
        /// </summary>
        string GetAxisName(IKinematicNodeWrapper kinematicNodeWrapper);

        void AddRange(IEnumerable<IKinematicNodeWrapper> collection);
    }
}
