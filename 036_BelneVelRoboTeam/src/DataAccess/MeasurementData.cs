using BelneVel.Atoms.Kinematic;

namespace BelneVel.RoboTeam.DataAccess
{
    /// <summary>
    ///     Defines the serialized measurement data.
    /// </summary>
    [System.Serializable]
    internal class MeasurementData
    {
        /// <summary>
        /// Serializable pair of a frame and the ID of the machine it belongs to.
        /// </summary>
        public Frame Frame { get; set; }

        public string MachineId { get; set; }
    }
}
