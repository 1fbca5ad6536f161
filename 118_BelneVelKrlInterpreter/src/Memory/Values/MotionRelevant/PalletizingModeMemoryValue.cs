/*
 * Backs the boolean $PAL_MODE variable with a cached PalletizingMode. The cache is filled lazily
 * from the motion's default on the first read, or set by a write. A write forwards the new mode to
 * the motion when the motion supports palletizing, and raises a change.
 */
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Memory.Rules;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	internal class PalletizingModeMemoryValue : MotionMemoryValue
	{
		public PalletizingModeMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
			: base(scope, variableDeclaration)
		{
			currentValue = null;
		}

		public override string Name
		{
			get { return "$PAL_MODE"; }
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
			// not there yet - get value from robot
			if (currentValue != null)
			{
				return currentValue.Value == PalletizingMode.Active;
			}

			var supportPalletizingMode = motion as IMotionFeaturePalletizingMode;
			// Without palletizing support the read yields false and leaves the cache empty, so a
			// later motion's default can still be picked up.
			if (supportPalletizingMode == null)
			{
				return false;
			}

			currentValue = supportPalletizingMode.GetDefaultPalletizingMode();
			return currentValue.Value == PalletizingMode.Active;
		}

		protected override void SetValue(object value, [CanBeNull] IMotionExecution motion, IRequester requester)
		{
			// Reading through GetValue first ensures the cache is filled, so an unchanged value
			// returns early without calling the motion or raising Changed.
			bool currentBool = (bool)GetValue(motion, Requesters.System);
			bool desiredBool = KrlConvert.ChangeType<bool>(value);
			if (currentBool == desiredBool)
			{
				return;
			}

			var desiredMode = desiredBool == false ? PalletizingMode.NotActive : PalletizingMode.Active;

			var supportPalletizingMode = motion as IMotionFeaturePalletizingMode;
			supportPalletizingMode?.SetPalletizingMode(desiredMode);

			// The cache is updated even when no motion took the mode, so later reads return the
			// written value.
			currentValue = desiredMode;
			OnChanged();
		}

		protected override void OnDispose()
		{
		}

		private PalletizingMode? currentValue;
	}
}
