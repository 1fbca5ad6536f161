/*
 * Holds the string keys under which this package's parameters are stored and looked up. Each
 * member only names one string, so renaming a member is harmless, while changing a value breaks
 * any lookup made with the old text. Most keys carry a "Landalia." prefix, and several values
 * differ from their member names.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
    /// <summary>
    /// This class declares all identifiers for parameters of this technology package
    /// </summary>
    public static class ParameterIdentifier
    {
        /// <summary>
        /// Unlike the others this is static readonly rather than const. Its value is therefore read
        /// at run time instead of being copied into calling assemblies at compile time, and it
        /// cannot serve as a switch case label.
        /// </summary>
        public static readonly string APXEnabled = @"Landalia.APXEnabled";
        /// <summary>
        /// This is the only key with a "Technology." prefix instead of "Landalia.".
        /// </summary>
        public const string LineCursorWasOnOpeningKey = @"Technology.LineCursorWasOnOpening";
        public const string CurrentCDSetIndex = @"Landalia.CurrentCDSetIndex";
        public const string CurrentBaseIndex = @"Landalia.CurrentBaseIndex";
        public const string CurrentToolIndex = @"Landalia.CurrentToolIndex";
        public const string ExternalTcpEnabled = @"Landalia.ExternalTcpEnabled";
        public const string Acceleration = @"Landalia.Acceleration";
        public const string BlendingEnabled = @"Landalia.BlendingEnabled";
        public const string HelpPointName = @"Landalia.HelpPointName";
        public const string PointName = @"Landalia.PointName";
        public const string SplineBlockPointName = @"Landalia.SplineBlockPointName";
        public const string VelocityPath = @"Landalia.VelocityPath";
        public const string VelocityPtp = @"Landalia.VelocityPtp";
        public const string MoveDataName = @"Landalia.MoveDataName";
        public const string MoveDataPtpName = @"Landalia.MoveDataPtpName";
        public const string VelocityFieldEnabled = @"Landalia.VelocityFieldEnabled";
        public const string MovementParameterFieldEnabled = @"Landalia.MovementParameterFieldEnabled";
        public const string MovementType = @"Landalia.MovementType";
        /// <summary>
        /// The stored text is "Landalia.Angle", without the Name suffix.
        /// </summary>
        public const string AngleName = @"Landalia.Angle";
        public const string AngleValue = @"Landalia.AngleValue";
        public const string IsAngleEnabled = @"Landalia.IsAngleEnabled";
        public const string SplineActionDataName = @"Landalia.SplineActionData";
        public const string InitialPointName = @"Landalia.InitialPointName";
        /// <summary>
        /// The keys from here down, except IsGlobal and CollisionDetectFieldEnabled, carry no
        /// "Landalia." prefix.
        /// </summary>
        public const string WereMigrated = @"WereMigrated";
        public const string TransferFrameDataKey = @"TransferFrameData";
        public const string TransferPointParameterDataKey = @"TransferPointParameterData";
        public const string TransferMovementDataLdatKey = @"TransferMovementDataLdat";
        public const string TransferMovementDataPdatKey = @"TransferMovementDataPdat";
        public const string TransferMovementDataScircKey = @"TransferMovementDataScirc";
        public const string TransferSuspendWriteLogBookOnClose = @"TransferSuspendWriteLogBookOnClose";
        /// <summary>
        /// The stored key is "Landalia.IsGlobalPoint", not the member name.
        /// </summary>
        public const string IsGlobal = @"Landalia.IsGlobalPoint";
        public const string CollisionDetectFieldEnabled = @"Landalia.ColDetectFieldEnabled";
        /// <summary>
        /// Here the Key suffix is part of the stored text, unlike TransferHelpPointPositionKey
        /// below.
        /// </summary>
        public const string TransferEndPointPositionKey = @"TransferEndPointPositionKey";
        public const string TransferHelpPointPositionKey = @"TransferHelpPointPosition";
    }
}
