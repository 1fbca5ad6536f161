/*
 * Checks a brake-test flag against the axis's motion-driver simulation setting and against a
 * decoupling flag given at construction. Both participants are looked up by key in Members and may
 * be absent. When either one changes, Validate recomputes the error texts for both and asks each
 * to revalidate. A change to the simulation setting can also switch the brake test on and log an
 * info message. Any other sender is ignored.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.MadaConfiguration.ViewModel
{
	public class BrakeTestValidationContext : ValidationContext
	{
		private readonly bool decouplingPossible;
		#region Construction

		public BrakeTestValidationContext(Func<string, string> resolveResource, bool decouplingPossible) : base(resolveResource)
		{
			this.decouplingPossible = decouplingPossible;
		}

		#endregion

		#region Properties

		public IValidationContextMember BrakeTestActivated
		{
			get
			{
				// Returns null when no member with this key is registered, so callers must
				// null-check.
				if (!Members.ContainsKey("BrakeTestActivated"))
					return null;
				else
					return Members["BrakeTestActivated"];
			}
		}

		/// <summary>
		/// Null when the member is absent or its value is not a bool.
		/// </summary>
		public bool? BrakeTestActivatedValue => BrakeTestActivated?.GetValue() as bool?;

		public IValidationContextMember MotionDriverSimulation
		{
			get
			{
                if (!Members.ContainsKey("MotionDriverSimulation"))
					return null;
				else
					return Members["MotionDriverSimulation"];
			}
		}

		public string MotionDriverSimulationValue => MotionDriverSimulation?.GetValue() as string;
	    #endregion

		#region Overrides

		public override void Validate([NotNull] IValidationContextMember sender)
		{
			var motionDriverSimulationMemberChanged = (sender == MotionDriverSimulation);
			var brakeTestActivatedMemberChanged = (sender == BrakeTestActivated);

			if (!motionDriverSimulationMemberChanged && !brakeTestActivatedMemberChanged)
				return;

			if (BrakeTestActivated != null)
			{
				Errors[BrakeTestActivated] = GetBrakeTestError();
				BrakeTestActivated.Validate(false);
			}

			if (MotionDriverSimulation != null)
			{
				Errors[MotionDriverSimulation] = GetMotionDriverSimulationForActivatedBrakeTestError();
				MotionDriverSimulation.Validate(false);
			}

			if (motionDriverSimulationMemberChanged)
			{
				var brakeTestActivated = BrakeTestActivated as BooleanParameterViewModel;
				var motionDriverSimulation = MotionDriverSimulation as StringSelectionParameterViewModel;

				// Auto-activation needs both members to be these concrete view-model types.
				if (brakeTestActivated == null || motionDriverSimulation == null)
					return;

				// Example: brake test off, simulation edited to "OFF" so it is dirty and not "ON",
				// so the brake test is set true; that assignment triggers validation again through
				// the BooleanValue setter.
				if (IsBrakeTestActivationNeeded(motionDriverSimulation))
				{
					brakeTestActivated.BooleanValue = true;
					MessageLogger.WriteInfo("General", "BrakeTestForSimulatedAxisActivationMessage");
				}
			}
		}

		private bool IsBrakeTestActivationNeeded(StringSelectionParameterViewModel motionDriverSimulationViewModel)
		{
		  // All three must hold: brake test not on, axis not simulated, and the simulation
		  // selection edited since load or last save.
		  return BrakeTestIsActivated() == false && AxisIsSimulated() == false && motionDriverSimulationViewModel.IsDirty;
		}

		#endregion

		#region Helper Methods

		private string GetBrakeTestError()
		{
			// Starts null, so null comes back when neither problem applies; when both apply, the
			// two messages are joined by a newline.
			string result = null;

			if (BrakeTestIsActivatedOnUncouplingEnabledAxis())
			{
				result += Translate("NoBrakeTestForUncouplingEnabledAxesMessage");
			}

			if (BrakeTestIsActivatedOnSimulatedAxis())
			{
				if (string.IsNullOrEmpty(result) == false)
				{
					result += Environment.NewLine;
				}

				result += Translate("NoBrakeTestForSimulatedAxesMessage");
			}

			return result;
		}

		private string GetMotionDriverSimulationForActivatedBrakeTestError()
		{
			if (BrakeTestIsActivatedOnSimulatedAxis())
			{
				return Translate("NoMotionDriverSimulationForActivatedBrakeTestMessage");
			}

			return null;
		}

		private bool BrakeTestIsActivatedOnUncouplingEnabledAxis()
		{
			return BrakeTestIsActivated() && decouplingPossible;
		}

		private bool BrakeTestIsActivatedOnSimulatedAxis()
		{
			return BrakeTestIsActivated() && AxisIsSimulated();
		}

		private bool BrakeTestIsActivated()
		{
			// A missing or non-bool member counts as not activated.
			return BrakeTestActivatedValue.HasValue && BrakeTestActivatedValue.GetValueOrDefault() == true;
		}

		private bool AxisIsSimulated()
		{
			// ToUpper makes the check case-insensitive: "on" or "On" counts as simulated, while
			// null or any other text does not.
			return MotionDriverSimulationValue != null && MotionDriverSimulationValue.ToUpper() == "ON";
		}

		#endregion
	}
}
