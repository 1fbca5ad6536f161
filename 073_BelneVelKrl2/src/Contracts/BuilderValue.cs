/*
 * Holds one optional builder setting and records whether it was set through Value, so that only
 * settings the caller gave are applied.
 */
using System;

namespace BelneVel.Krl2.Contracts
{
	internal class BuilderValue<T>
	{
		public T Value
		{
			get { return value; }
			set
			{
				this.value = value;
				ValueSpecified = true;
			}
		}

		public bool ValueSpecified { get; private set; }

		/// <summary>
		/// Stores a value without marking it specified, so SetValueWhenSpecified still skips it.
		/// </summary>
		public void InitializeValue(T initialValue)
		{
			value = initialValue;
		}

		public void SetValueWhenSpecified(Action<T> setValue)
		{
			if (ValueSpecified)
			{
				setValue(value);
			}
		}

		private T value;
	}
}
