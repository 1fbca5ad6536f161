/*
 * Holds string keys for motion parameters; each value equals its constant's name without the
 * Identifier suffix, so AccelerationIdentifier is "Acceleration" and ToolNameIdentifier is
 * "ToolName".
 */
namespace Landalia.TechnologyCore.CodeGenerators
{
	public static class MotionParameters
	{
		public const string AccelerationIdentifier = "Acceleration";
		public const string ApproximationDistanceIdentifier = "ApproximationDistance";
		public const string ApxEnabledIdentifier = "ApxEnabled";
		public const string AxisAccelerationIdentifier = "AxisAcceleration";
		public const string AxisVelocityIdentifier = "AxisVelocity";
		/// <summary>
		/// BaseIndex, BaseName and BaseType are three distinct keys; ToolIndex and ToolName below
		/// form a similar pair.
		/// </summary>
		public const string BaseIndexIdentifier = "BaseIndex";
		public const string BaseNameIdentifier = "BaseName";
		public const string BaseTypeIdentifier = "BaseType";
		public const string CircTypeIdentifier = "CircType";
		/// <summary>
		/// This string and VelocityFieldEnabled's match the constants of the same name in
		/// SplineParameters, so constants from either class address one and the same key.
		/// </summary>
		public const string CollisionDetectionFieldEnabledIdentifier = "CollisionDetectionFieldEnabled";
		public const string CollisionDetectionSetNumberIdentifier = "CollisionDetectionSetNumber";
		/// <summary>
		/// FrameData and FrameDataName are separate keys, as are HelpPoint, MovementData and Point
		/// and their Name counterparts.
		/// </summary>
		public const string FrameDataIdentifier = "FrameData";
		public const string FrameDataNameIdentifier = "FrameDataName";
		public const string HelpPointIdentifier = "HelpPoint";
		public const string HelpPointNameIdentifier = "HelpPointName";
		public const string AngleIdentifier = "Angle";
		public const string UseAngleIdentifier = "UseAngle";
		public const string IlfCommandIdentifier = "IlfCommand";
		public const string IsBlendingEnabledIdentifier = "IsBlendingEnabled";
		public const string IsExternalTcpIdentifier = "IsExternalTcp";
		public const string IsGlobalIdentifier = "IsGlobal";
		public const string MoveInWorldIdentifier = "MoveInWorld";
		public const string MovementDataIdentifier = "MovementData";
		public const string MovementDataNameIdentifier = "MovementDataName";
		public const string MovementParameterFieldEnabledIdentifier = "MovementParameterFieldEnabled";
		public const string OriTypeIdentifier = "OriType";
		public const string PathVelocityIdentifier = "PathVelocity";
		public const string PointIdentifier = "Point";
		public const string PointNameIdentifier = "PointName";
		public const string PtpVelocityIdentifier = "PtpVelocity";
		public const string ToolIndexIdentifier = "ToolIndex";
		public const string ToolNameIdentifier = "ToolName";
		public const string VelocityFieldEnabledIdentifier = "VelocityFieldEnabled";
	}
}
