namespace Landalia.TechnologyCore
{
	using System;
	using System.Collections.Generic;
	using BelneVel.Krl2.Annotations;

	/// <summary>
	/// Fluent builder for a parameter that holds an Int32 directly rather than referring to a
	/// field. Each method forwards to the base and returns this same typed instance.
	/// </summary>
	public class FluentIntCommandParameter : FluentCommandParameter
	{
		public FluentIntCommandParameter(
			[NotNull] CommandParameter parameter, [NotNull] IParameterBuilder builder)
			: base(parameter, builder)
		{
		}

		public new FluentIntCommandParameter IsPersistent(bool value)
		{
			base.IsPersistent(value);
			return this;
		}

		public new FluentIntCommandParameter Required(bool value)
		{
			base.Required(value);
			return this;
		}

		/// <summary>
		/// Adds a validator which checks that the Int32 value has been specified.
		/// </summary>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentIntCommandParameter Required()
		{
			return this.Required(true);
		}

		public FluentIntCommandParameter WithAllowedValue(int value, string displayName)
		{
			base.WithAllowedValue(value, displayName);
			return this;
		}

		public new FluentIntCommandParameter WithAllowedValues(
			[NotNull] params int[] allowedValues)
		{
			base.WithAllowedValues(Array.ConvertAll<int, object>(allowedValues, v => v));
			return this;
		}

		public new FluentIntCommandParameter WithCheckableValues(
			IEnumerable<ParameterAttributes.CheckableValue> checkableValues,
			Func<IEnumerable<ParameterAttributes.CheckableValue>, int> valueConversionHandler)
		{
			// The lambda adapts the handler to the base delegate type. The int it returns becomes
			// the parameter value built from the checked entries.
			base.WithCheckableValues(
				checkableValues,
				values => valueConversionHandler(values));
			return this;
		}

		[Obsolete("Use the overload with the IDisplayNameResolver interface.")]
		public new FluentIntCommandParameter WithDisplayName(Func<string> displayNameResolver)
		{
			base.WithDisplayName(displayNameResolver);
			return this;
		}

		public new FluentIntCommandParameter WithDisplayName(string displayName)
		{
			base.WithDisplayName(displayName);
			return this;
		}

		public new FluentIntCommandParameter WithGroup(string groupName)
		{
			base.WithGroup(groupName);
			return this;
		}

		public FluentIntCommandParameter WithGroup(string groupName, ParameterAttributes.ISharedAction action)
		{
			base.WithGroup(groupName, action);
			return this;
		}

		public new FluentIntCommandParameter WithKrlParameter(
			ParameterAttributes.IKrlParameterLogic parameterLogic)
		{
			base.WithKrlParameter(parameterLogic);
			return this;
		}

		public new FluentIntCommandParameter WithKrlParameterName(
			string parameterName,
			int order)
		{
			base.WithKrlParameterName(parameterName, order);
			return this;
		}

		/// <summary>
		/// Adds a validator which checks if the Int32 value is in the specified range.
		/// </summary>
		/// <param name="minimum">The minimum value.</param>
		/// <param name="maximum">The maximum value.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentIntCommandParameter WithRange(int minimum, int maximum)
		{
			// Bounds are taken as given; minimum is not checked against maximum.
			var valueRange = new ParameterAttributes.ValueRange(minimum, maximum);

			this.WithAttribute(valueRange);
			return this;
		}

		public new FluentIntCommandParameter WithUnit(string unit)
		{
			base.WithUnit(unit);
			return this;
		}

		/// <summary>
		/// Takes a double even though this is the Int32 builder, and converts it to an int before
		/// boxing, so the stored value is an int. Passing an int argument also lands here through
		/// implicit conversion.
		/// </summary>
		public FluentIntCommandParameter WithValue(double value)
		{
			this.WithValue((object)Convert.ToInt32(value));
			return this;
		}

		public new FluentIntCommandParameter WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}
	}
}
