/*
 * Holds $SPL_VEL_RESTR as one long-lived Structure of the declared struct type. It is initialised
 * from the default restrictions and then reloaded from the motion when a motion with this feature
 * is assigned. Every change to the structure raises Changed and sends the whole structure back to
 * the motion as new restrictions.
 */
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Memory.Rules;
using System;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	internal class SplineVelocityRestrictionsMemoryValue : MotionMemoryValue
	{
		private readonly Structure currentStructure;

		public SplineVelocityRestrictionsMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
			: base(scope, variableDeclaration)
		{
			// Resolves the variable's declared type in the scope so the structure gets the same
			// components as the KRL struct.
			var type = variableDeclaration.GetDataType(variableDeclaration.Identifier);
			var typeDeclaration = scope.GetType(type.GetName()).TypeDeclaration as IKrlStrucDeclaration;
			currentStructure = new Structure(new StructureTypeInfo(scope, typeDeclaration))
			{
				AssignmentBehavior = StructureAssignmentBehavior.IgnoreUninitializedComponents
			};

			SplineVelocityRestrictions.Default.AssignTo(currentStructure);

			// The subscription comes after the defaults are written, so that initial fill does not
			// reach OnStructureChanged.
			currentStructure.ValueChanged += OnStructureChanged;
		}

		public override string Name
		{
			get { return "$SPL_VEL_RESTR"; }
		}

		public override IAccessRule AccessRule
		{
			get { return AccessRules.ReadAndWrite; }
		}

		public IMotionFeatureSplineVelocityRestrictions SplineVelocityRestrictionsMotion { get; private set; }

		protected override void OnMotionAssigned([CanBeNull] IMotionExecution motion)
		{
			SplineVelocityRestrictionsMotion = motion as IMotionFeatureSplineVelocityRestrictions;

			var vel = SplineVelocityRestrictionsMotion?.GetVelocityRestrictions();
			// A motion without the feature, or one that returns null, leaves the current structure
			// contents untouched.
			if (vel == null)
			{
				return;
			}

			var restr = new SplineVelocityRestrictions(vel);
			restr.AssignTo(currentStructure);
		}

		protected override object GetValue([CanBeNull] IMotionExecution motion, IRequester requester)
		{
			return currentStructure;
		}

		protected override void SetValue(object value, [CanBeNull] IMotionExecution motion, IRequester requester)
		{
			// Copies the content into the existing instance instead of replacing it, so the
			// reference returned by GetValue stays valid. Forwarding to the motion happens through
			// OnStructureChanged.
			Structure.ExchangeStructureContent(currentStructure, (IStructure)value);
		}

		protected override void OnDispose()
		{
			currentStructure.ValueChanged -= OnStructureChanged;
		}

		private void OnStructureChanged(object sender, EventArgs e)
		{
			OnChanged();

			SplineVelocityRestrictionsMotion?.SetVelocityRestrictions(new SplineVelocityRestrictions(currentStructure));
		}
	}
}
