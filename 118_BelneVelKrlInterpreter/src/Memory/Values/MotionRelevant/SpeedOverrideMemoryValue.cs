/*
 * Computes the read-only $OV_ROB as the product of the program, reduced-velocity, application and
 * system overrides, rounded to an integer percentage. It recomputes only when one of those four
 * variables raises MemoryValueChanged in the scope. When the result differs, it pushes the new
 * value to the motion's speed-override feature and raises Changed.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Memory.Rules;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	/// <summary>
	/// Aggregates the speed overrides of the controller and the current motion.
	/// </summary>
	internal class SpeedOverrideMemoryValue : MotionMemoryValue
	{
		/// <summary>
		/// Starts at 100 and changes only through UpdateValue.
		/// </summary>
		private int currentValue;
		private IMotionFeatureSpeedOverride speedOverrideMotionFeature;

		public SpeedOverrideMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
			: base(scope, variableDeclaration)
		{
			currentValue = 100;
			// The scope subscription made here is removed in OnDispose, which keeps the scope from
			// holding this value alive.
			Scope.MemoryValueChanged += OnMemoryValueChanged;
		}

		public override string Name
		{
			get { return "$OV_ROB"; }
		}

		public override IAccessRule AccessRule
		{
			get { return AccessRules.ReadOnly; }
		}

		protected override void OnDispose()
		{
			Scope.MemoryValueChanged -= OnMemoryValueChanged;
		}

		private void OnMemoryValueChanged(object sender, ScopeMemoryValueChangedEventArgs e)
		{
			var variableName = e.MemoryValue.Name;

			if (variableName == "$OV_PRO" || variableName == "$OV_APPL" ||
				variableName == "$RED_VEL_C" || variableName == "@SystemOverride")
			{
				UpdateValue();
			}
		}

		protected override void OnMotionAssigned([CanBeNull] IMotionExecution motion)
		{
			// A motion assigned later receives the override only at the next change that alters
			// the value.
			speedOverrideMotionFeature = motion as IMotionFeatureSpeedOverride;
		}

		protected override object GetValue([CanBeNull] IMotionExecution motion, IRequester requester)
		{
			return currentValue;
		}

		protected override void SetValue(object value, [CanBeNull] IMotionExecution motion, IRequester requester)
		{
			throw new NotSupportedException("Setting motion value not supported.");
		}

		private void UpdateValue()
		{
			double speedOverrideProgram = GetProgramOverride();
			double speedOverrideMotionReducedVelocity = GetMotionReducedVelocity();
			double speedOverrideApplication = GetApplicationOverride();
			double speedOverrideSystem = GetSystemOverride();

			// Each factor except the program override is scaled to a fraction. With $OV_PRO 50,
			// $RED_VEL_C 100, $OV_APPL 80 and system 100, the result is 50 × 1 × 0.8 × 1 = 40.
			// Math.Round defaults to rounding half to even, so 12.5 becomes 12.
			int newValue = (int)Math.Round(speedOverrideProgram * (speedOverrideMotionReducedVelocity / 100.0) * (speedOverrideApplication / 100.0) * (speedOverrideSystem / 100.0), 0);

			if (newValue == currentValue)
			{
				return;
			}

			currentValue = newValue;
			speedOverrideMotionFeature?.SetSpeedOverride(currentValue);
			OnChanged();
		}

		private double GetApplicationOverride()
		{
			double applicationOverride;
			if (!Scope.TryGetValue("$OV_APPL", Requesters.System, out applicationOverride))
			{
				// A missing variable counts as 100, a neutral factor, and the same holds in the
				// other three getters.
				return 100;
			}
			return applicationOverride;
		}

		private double GetMotionReducedVelocity()
		{
			int reducedVelocity;
			if (!Scope.TryGetValue("$RED_VEL_C", Requesters.System, out reducedVelocity))
			{
				return 100;
			}
			return reducedVelocity;
		}

		private double GetProgramOverride()
		{
			int programOverride;
			if (!Scope.TryGetValue("$OV_PRO", Requesters.System, out programOverride))
			{
				return 100;
			}
			return programOverride;
		}

		private double GetSystemOverride()
		{
			double systemOverride;
			if (!Scope.TryGetValue("@SystemOverride", Requesters.System, out systemOverride))
			{
				return 100;
			}
			return systemOverride;
		}
	}
}
