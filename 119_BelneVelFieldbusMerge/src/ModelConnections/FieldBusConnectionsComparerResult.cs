namespace BelneVel.FieldbusMerge.ModelConnections
{
    using System;

    /// <summary>
    ///     Flags describing the differences between two fieldbus connections.
    /// </summary>
    [Flags]
    public enum FieldBusConnectionsComparerResult
    {
        /// <summary>
        ///     Both connections are equal.
        /// </summary>
        Equal = 0,

        /// <summary>
        ///     The language text differs.
        /// </summary>
        LangText = 1,

        /// <summary>
        ///     The calibration factor differs.
        /// </summary>
        CalibrationFactor = 2,

        /// <summary>
        ///     The data type differs.
        /// </summary>
        DataType = 4,

        /// <summary>
        ///     The connection differs.
        /// </summary>
        Connection = 8
    }
}
