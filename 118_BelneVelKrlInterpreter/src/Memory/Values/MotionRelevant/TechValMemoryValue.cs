/*
 * Mirrors the motion's tech values into the read-only $TECHVAL, a six-element real array
 * initialised to 0.0. When the assigned motion provides function-generator data, the value
 * subscribes to its TechValuesChanged event, copies the elements that differ and raises a single
 * Changed. OnDispose removes that subscription.
 */
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Memory.Rules;
using System;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	internal class TechValMemoryValue : MotionMemoryValue
	{
		private readonly KrlArray currentArray;
		private IMotionFeatureFunctionGeneratorDataProvider functionGeneratorDataProviderMotionSupport;

		public TechValMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
			: base(scope, variableDeclaration)
		{
			currentArray = new KrlArray(variableDeclaration, 0.0d, 6);
		}

		public override IAccessRule AccessRule
		{
			get { return AccessRules.ReadOnly; }
		}

		public override string Name
		{
			get { return "$TECHVAL"; }
		}

		protected override object GetValue([CanBeNull] IMotionExecution motion, IRequester requester)
		{
			return currentArray;
		}

		protected override void OnDispose()
		{
			if (functionGeneratorDataProviderMotionSupport != null)
			{
				functionGeneratorDataProviderMotionSupport.TechValuesChanged -= OnTechValuesChanged;
			}
		}

		protected override void OnMotionAssigned([CanBeNull] IMotionExecution motion)
		{
			functionGeneratorDataProviderMotionSupport = motion as IMotionFeatureFunctionGeneratorDataProvider;
			if (functionGeneratorDataProviderMotionSupport != null)
			{
				functionGeneratorDataProviderMotionSupport.TechValuesChanged += OnTechValuesChanged;
			}
		}

		/// <summary>
		/// Each element is compared with zero-based position i but written with index i + 1.
		/// Changed is raised once, and only when at least one element differed.
		/// </summary>
		private void OnTechValuesChanged(object sender, EventArgs e)
		{
			bool changed = false;
			var techValues = functionGeneratorDataProviderMotionSupport.GetTechValues();
			for (int i = 0; i < techValues.Length; i++)
			{
				if (currentArray.Array.GetValue(i).Equals(techValues[i]) == false)
				{
					currentArray.SetValue(techValues[i], i + 1);
					changed = true;
				}
			}

			if (changed)
			{
				OnChanged();
			}
		}

		/// <summary>
		/// Does nothing. The array changes only through OnTechValuesChanged.
		/// </summary>
		protected override void SetValue(object value, [CanBeNull] IMotionExecution motion, IRequester requester)
		{
		}
	}
}
