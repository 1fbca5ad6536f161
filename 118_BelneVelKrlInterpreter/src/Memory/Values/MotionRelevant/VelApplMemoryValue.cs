/*
 * Holds $VEL_APPL as a structure whose MODE and CP components are forwarded to the motion's
 * speed-override feature as an on/off flag and a velocity. The structure is reset to MODE OFF and
 * CP 0.0 on construction, when a robot interpreter is registered, and whenever that interpreter
 * reaches the Initialized state. Writes copy content into the same instance, so a change flows
 * through OnStructureChanged.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Memory.Rules;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	internal class VelApplMemoryValue : MotionMemoryValue, IMemoryInterpreterAccess
	{
		private readonly Structure currentStructure;
		private readonly Structure defaultValues;
		private IMotionFeatureSpeedOverride motionFeatureSpeedOverride;
		private IKrlInterpreter robotInterpreter;

		public VelApplMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
			: base(scope, variableDeclaration)
		{
			var type = variableDeclaration.GetDataType(variableDeclaration.Identifier);
			var typeDeclaration = scope.GetType(type.GetName()).TypeDeclaration as IKrlStrucDeclaration;
			currentStructure = new Structure(new StructureTypeInfo(scope, typeDeclaration));
			// The defaults start as a clone of the freshly built structure, then only MODE and CP
			// are set, so every other component keeps its initial content.
			defaultValues = currentStructure.Clone();
			defaultValues["MODE"] = new EnumValue("OFF");
			defaultValues["CP"] = 0.0d;
			// The reset runs before the ValueChanged subscription, so the initial defaults are not
			// forwarded to any motion.
			Reset();

			currentStructure.ValueChanged += OnStructureChanged;
		}

		public void RegisterInterpreter(IMutableKrlInterpreter krlInterpreter)
		{
			// Only robot interpreters are tracked, and registering any other interpreter type
			// changes nothing.
			if (krlInterpreter.InterpreterType != BelneVel.KrlInterpreter.InterpreterType.Robot)
			{
				return;
			}

			Reset();

			if (robotInterpreter != null)
			{
				// Unsubscribes from the previously registered robot interpreter before switching,
				// so only the latest one can trigger resets.
				robotInterpreter.StateChanged -= OnStateChanged;
			}

			robotInterpreter = krlInterpreter;
			robotInterpreter.StateChanged += OnStateChanged;
		}

		public override IAccessRule AccessRule
		{
			get { return AccessRules.ReadAndWrite; }
		}

		public override string Name
		{
			get { return "$VEL_APPL"; }
		}

		protected override object GetValue([CanBeNull] IMotionExecution motion, IRequester requester)
		{
			return currentStructure;
		}

		protected override void OnDispose()
		{
			if (robotInterpreter != null)
			{
				robotInterpreter.StateChanged -= OnStateChanged;
			}
			currentStructure.ValueChanged -= OnStructureChanged;
		}

		protected override void OnMotionAssigned([CanBeNull] IMotionExecution motion)
		{
			motionFeatureSpeedOverride = motion as IMotionFeatureSpeedOverride;
		}

		protected override void SetValue(object value, [CanBeNull] IMotionExecution motion, IRequester requester)
		{
			Structure.ExchangeStructureContent(currentStructure, (IStructure)value);
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			if (robotInterpreter == null)
			{
				return;
			}

			if (robotInterpreter.State == InterpreterExecutionState.Initialized)
			{
				Reset();
			}
		}

		private void OnStructureChanged(object sender, EventArgs e)
		{
			OnChanged();

			if (motionFeatureSpeedOverride == null)
			{
				return;
			}

			// A missing MODE reads as OFF and a missing CP reads as 0.0. Only a case-insensitive
			// "ON" enables the application velocity, so "on" turns it on and any other name turns
			// it off.
			var desiredState = currentStructure.GetValue("MODE", () => new EnumValue("OFF")).StringValue;
			var booleanState = desiredState.Equals("ON", StringComparison.InvariantCultureIgnoreCase);
			var velocity = currentStructure.GetValue("CP", () => 0.0);
			motionFeatureSpeedOverride.SetApplicationVelocity(booleanState, velocity);
		}

		private void Reset()
		{
			Structure.ExchangeStructureContent(currentStructure, defaultValues);
		}
	}
}
