/*
 * Gathers the string keys that name snapper and path-segment properties, as read-only static
 * fields so callers share one spelling of each key. Some values are readable labels with spaces
 * and capitals, such as "Max Distance", while others are compact identifiers such as
 * "SegmentIndex"; the field name does not tell which form a key has. Changing a value changes the
 * key every user of that field passes, so anything holding the old text would no longer match it.
 */
namespace UX.LanviTix.ProcessLayer.Shared
{
    public static class SnapperPropertyNames
    {
        public static readonly string ALIGNSECONDARY = "Align Secondary";
        public static readonly string ALIGNTOAXIS = "Align To Axis";
        public static readonly string ANGLEOFFSET = "Angle Offset";
        public static readonly string AnglePropertyName = "Angle";
        /// <summary>
        /// The key is "ApproximationDistance", longer than the field name.
        /// </summary>
        public static readonly string APPROXIMATION = "ApproximationDistance";
        public static readonly string APROACHAXIS = "Approach Axis";
        public static readonly string CIRCGENERATIONMAXANGLE = "CircGenerationMaxAngle";
        public static readonly string ClosedSegmentStartIndex = "ClosedSegmentStartIndex";
        public static readonly string ClosedSegmentStartPos = "ClosedSegmentStartPos";
        public static readonly string CurrentSnapperName = "CurrentSnapperName";
        public static readonly string DETECTION_MODE = "DetectionMode";
        public static readonly string DETECTION_MODE_CIRC = "DetectionModeCirc";
        public static readonly string DETECTION_MODE_LIN = "DetectionModeLin";
        public static readonly string DETECTION_MODE_SPLINE = "DetectionModeSpline";
        /// <summary>
        /// The key text is spelled "DetectionPrecissionFactor"; code that writes this key by hand
        /// must use that exact spelling rather than the field name.
        /// </summary>
        public static readonly string DETECTION_PRECISION_FACTOR = "DetectionPrecissionFactor";
        public static readonly string DETECTED_SEGMENT_TYPE = "DetectedSegmentType";
        public static readonly string DistanceToNextPropertyName = "Distance to next";
        public static readonly string DistanceToPreviousPropertyName = "Distance to previous";
        public static readonly string EXTERNALTCP = "ExternalTcp";
        public static readonly string FINDSHARPCORNER = "Detect Sharp Corner";
        public static readonly string InsertSplDistance90 = "InsertSplDistance90";
        public static readonly string InsertSplMaxDistance = "InsertSplMaxDistance";
        public static readonly string InsertSplMinDistance = "InsertSplMinDistance";
        /// <summary>
        /// The key for inverting the direction is the single word "Inverse", not a form of the
        /// field name.
        /// </summary>
        public static readonly string INVERTDIRECTION = "Inverse";
        public static readonly string MAXDISTANCE = "Max Distance";
        public static readonly string MAXOFFSET = "Max Offset";
        public static readonly string MINANGLE = "Min Angle";
        public static readonly string MotionKind = "MotionKind";
        /// <summary>
        /// The speed key is "Motionspeed" with a lowercase s, distinct from the separate "Velocity"
        /// key.
        /// </summary>
        public static readonly string MOTIONSPEED = "Motionspeed";
        /// <summary>
        /// The left and right normal index keys end in "SurfaceNormalIndex", unlike the readable
        /// "Surface normal L" and "Surface normal R" labels below.
        /// </summary>
        public static readonly string NormalLeftIndexPropertyName = "LeftSurfaceNormalIndex";
        public static readonly string NORMALOFFSET = "Normal Offset";
        public static readonly string NormalRightIndexPropertyName = "RightSurfaceNormalIndex";
        public static readonly string NUMBEROFTOUCHES = "Number of Touches";
        public static readonly string ORIENTATIONALIGNMENT = "Align Normal To";
        public static readonly string ORIENTATIONCONTROL = "Orientation Control";
        public static readonly string PathAlignment = "PathAlignment";
        public static readonly string PosToRemoveFromEnd = "PosToRemoveFromEnd";
        public static readonly string PosToRemoveFromStart = "PosToRemoveFromStart";
        public static readonly string PUSHPULLANGLE = "Push Pull Angle";
        public static readonly string SECONDARYAXIS = "SecondaryAxis";
        public static readonly string SegmentIndex = "SegmentIndex";
        public static readonly string SIDEOFFSET = "Side Offset";
        public static readonly string SnappingEnabled = "SnappingEnabled";
        public static readonly string SurfaceNormalLPropertyName = "Surface normal L";
        public static readonly string SurfaceNormalRPropertyName = "Surface normal R";
        public static readonly string TangentFromPreviousPropertyName = "Tangent from previous";
        public static readonly string TangentToNextPropertyName = "Tangent to next";
        public static readonly string TOOLROTATIONANGLE = "Tool Rotation Angle";
        /// <summary>
        /// TRIMEND and TrimEndPosition are separate keys, "Trim end" and "TrimEndPosition", and
        /// TRIMSTART and TrimStartPosition differ the same way, so the casing of the field name
        /// selects which key is used.
        /// </summary>
        public static readonly string TRIMEND = "Trim end";
        public static readonly string TrimEndPosition = "TrimEndPosition";
        public static readonly string TRIMSTART = "Trim start";
        public static readonly string TrimStartPosition = "TrimStartPosition";
        public static readonly string UntrimmedPathLength = "UntrimmedPathLength";
        public static readonly string VELOCITY = "Velocity";
    }
}
