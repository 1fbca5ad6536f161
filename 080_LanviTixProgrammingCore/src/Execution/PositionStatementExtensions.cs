/*
 * Extension methods reading motion parameters from a property container by name, each lambda
 * supplying the fallback value: acceleration 100.0, approximation distance 500.0, velocity 0.0,
 * and both approximation and blending flags false.
 */
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
	public static class PositionStatementExtensions
	{
		public static double GetAcceleration(this IPropertyContainer parameters) =>
			parameters.GetPropertyValue("Acceleration", () => 100.0);

		/// <summary>
		/// Gets a value determining the distance from where the motion is approximated.
		/// </summary>
		public static double GetApproximationDistance(this IPropertyContainer parameters) =>
			parameters.GetPropertyValue("ApproximationDistance", () => 500.0);

		public static double GetVelocity(this IPropertyContainer parameters) =>
			parameters.GetPropertyValue("Velocity", () => 0.0);

		public static bool IsApxEnabled(this IPropertyContainer parameters) =>
			parameters.GetPropertyValue("ApxEnabled", () => false);

		/// <summary>
		/// Reads the property named IsBlendingEnabled, unlike ApxEnabled, whose stored name has no
		/// Is prefix.
		/// </summary>
		public static bool IsBlendingEnabled(this IPropertyContainer parameters) =>
			parameters.GetPropertyValue("IsBlendingEnabled", () => false);
	}
}
