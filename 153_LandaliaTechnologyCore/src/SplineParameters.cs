/*
 * String keys for spline block and trigger parameters; most values repeat the constant's name
 * minus Identifier, with the two exceptions marked below.
 */
using System;

namespace Landalia.TechnologyCore
{
	public static class SplineParameters
	{
		/// <summary>
		/// Same string as MotionParameters.CollisionDetectionFieldEnabledIdentifier, so both
		/// constants address one key.
		/// </summary>
		public const String CollisionDetectionFieldEnabledIdentifier = ("CollisionDetectionFieldEnabled");
		public const String ConditionalStopIdentifier = ("ConditionalStop");
		public const String ConstantVelocityIdentifier = ("ConstantVelocity");
		public const String SplineActionsIdentifier = ("SplineActions");
		public const String SplineBlockPointNameIdentifier = ("SplineBlockPointName");
		public const String SplineLogicNameIdentifier = ("SplineLogicName");
		/// <summary>
		/// Value is "Triggers", not "SplineTriggers", so a search for the stored key must use the
		/// value.
		/// </summary>
		public const String SplineTriggersIdentifier = ("Triggers");
		public const String TriggerAssignmentValueIdentifier = ("TriggerAssignmentValue");
		public const String TriggerAssignmentVariableIdentifier = ("TriggerAssignmentVariable");
		/// <summary>
		/// Value is "CallMethod", without the Trigger prefix the constant name suggests.
		/// </summary>
		public const String TriggerCallMethodIdentifier = ("CallMethod");
		public const String TriggerChannelIdentifier = ("TriggerChannel");
		public const String TriggerDelayIdentifier = ("TriggerDelay");
		public const String TriggerNameIdentifier = ("TriggerName");
		public const String TriggerOnStartIdentifier = ("TriggerOnStart");
		public const String TriggerPathIdentifier = ("TriggerPath");
		public const String TriggerPrioIdentifier = ("TriggerPrio");
		public const String TriggerPulseTimeIdentifier = ("TriggerPulseTime");
		public const String TriggerStateIdentifier = ("TriggerState");
		public const String TriggerTypeIdentifier = ("TriggerType");
		public const String AddTriggerIdentifier = ("AddTrigger");
		public const String RemoveTriggerIdentifier = ("RemoveTrigger");
		/// <summary>
		/// Same string as MotionParameters.VelocityFieldEnabledIdentifier, so both constants
		/// address one key.
		/// </summary>
		public const String VelocityFieldEnabledIdentifier = ("VelocityFieldEnabled");
	}
}
