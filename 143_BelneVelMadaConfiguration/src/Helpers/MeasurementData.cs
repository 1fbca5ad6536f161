/*
 * Holds an optional offset frame, load data, load-data reaction and load mode together as nullable
 * values. The parameterless constructor leaves all four null, and the clipboard reader fills them
 * in as it meets matching rows.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.MadaConfiguration.Helpers
{
    /// <summary>
    /// Combines <see cref="Frame"/> and <see cref="LoadData"/> and provides them separated.
    /// </summary>
    public class MeasurementData : IMeasurementData
    {
        public MeasurementData()
        {
        }

        /// <summary>
        /// Sets Offset and LoadData and leaves LoadDataReaction and LoadMode null.
        /// </summary>
        public MeasurementData(Frame offset, LoadData loadData)
        {
            Offset = offset;
            LoadData = loadData;
        }

        public MeasurementData(Frame offset, LoadData loadData, LdcReaction loadDataReaction, LoadDataMode loadMode)
        {
            Offset = offset;
            LoadData = loadData;
            LoadDataReaction = loadDataReaction;
            LoadMode = loadMode;
        }

        #region Public Properties

        public Frame? Offset { get; set; }

        public LoadData? LoadData { get; set; }

        public LdcReaction? LoadDataReaction { get; set; }

        public LoadDataMode? LoadMode { get; set; }

        #endregion
    }
}
