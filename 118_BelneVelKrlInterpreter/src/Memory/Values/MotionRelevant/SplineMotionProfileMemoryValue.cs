/*
 * Exposes $SPL_VEL_MODE as an enum value. A read asks the motion for its current spline motion
 * profile when the motion supports that feature, and otherwise returns a locally stored value that
 * starts as OPT. A write stores the value, forwards the parsed profile to the motion and raises a
 * change.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Memory.Rules;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	internal class SplineMotionProfileMemoryValue : MotionMemoryValue
	{
		private EnumValue currentValue;

		public SplineMotionProfileMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
			: base(scope, variableDeclaration)
		{
			currentValue = new EnumValue("OPT");
		}

		public override string Name
		{
			get { return "$SPL_VEL_MODE"; }
		}

		public override IAccessRule AccessRule
		{
			get { return AccessRules.ReadAndWrite; }
		}

		protected override void OnMotionAssigned([CanBeNull] IMotionExecution motion)
		{
		}

		protected override object GetValue([CanBeNull] IMotionExecution motion, IRequester requester)
		{
			var motionSupport = motion as IMotionFeatureSplineMotionProfile;
			if (motionSupport == null)
			{
				return currentValue;
			}

			// The profile's enum name is upper-cased before being wrapped as an EnumValue.
			return new EnumValue(motionSupport.GetCurrentSplineMotionProfile().ToString().ToUpperInvariant());
		}

		protected override void SetValue(object value, [CanBeNull] IMotionExecution motion, IRequester requester)
		{
			var current = (EnumValue)GetValue(motion, Requesters.System);
			var desired = (EnumValue)value;
			// When the value already equals the current read, the write returns early without
			// forwarding or raising Changed.
			if (current == desired)
			{
				return;
			}

			currentValue = (EnumValue)value;
			var motionSupport = motion as IMotionFeatureSplineMotionProfile;
			if (motionSupport != null)
			{
				// The parse ignores case, and a name with no matching SplineMotionProfile member
				// throws ArgumentException.
				var vmode = (SplineMotionProfile)Enum.Parse(typeof(SplineMotionProfile), currentValue.StringValue, true);
				motionSupport.SetSplineMotionProfile(vmode);
			}
			OnChanged();
		}

		protected override void OnDispose()
		{
		}
	}
}
