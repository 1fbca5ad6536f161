namespace Landalia.TechnologyCore
{
	using System;
	using BelneVel.Krl2.Annotations;
	using BelneVel.Krl2.DataModel;

	/// <summary>
	/// Fluent wrapper over a command parameter that refers to an Int32 field. The typed overloads
	/// adapt getters and setters to the untyped Getter and Setter delegates.
	/// </summary>
	public class FluentIntReferenceParameter : FluentCommandParameterReference
	{
		public FluentIntReferenceParameter(
			[NotNull] CommandParameterReference parameter, [NotNull] IParameterBuilder builder)
			: base(parameter, builder)
		{
		}

		public new FluentIntReferenceParameter ForComponent(string componentName)
		{
			base.ForComponent(componentName);
			return this;
		}

		public new FluentIntReferenceParameter IsPersistent(bool value)
		{
			base.IsPersistent(value);
			return this;
		}

		public new FluentIntReferenceParameter Required(bool value)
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
		public FluentIntReferenceParameter Required()
		{
			return this.Required(true);
		}

		public FluentIntReferenceParameter WithAllowedValue(int value, string displayName)
		{
			base.WithAllowedValue(value, displayName);
			return this;
		}

		public new FluentIntReferenceParameter WithAllowedValues(
			[NotNull] params int[] allowedValues)
		{
			base.WithAllowedValues(allowedValues);
			return this;
		}

		public new FluentIntReferenceParameter WithDisplayName(ParameterAttributes.IDisplayNameResolver displayNameResolver)
		{
			base.WithDisplayName(displayNameResolver);
			return this;
		}

		public new FluentIntReferenceParameter WithDisplayName(string displayName)
		{
			base.WithDisplayName(displayName);
			return this;
		}

		/// <summary>
		/// Sets the a getter for the int value. The getter lambda expression will be called every time the
		/// fluent parameter value is accessed.
		/// </summary>
		/// <param name="getter">The getter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns> 
		public FluentIntReferenceParameter WithGetter(
			Func<ICommandParameter, int?> getter)
		{
			// The wrapper lambda adapts the typed delegate to the untyped Getter, so the getter
			// runs on every access.
			this.Parameter.Getter = parameter => getter(parameter);
			return this;
		}

		/// <summary>
		/// Sets the a getter for the int value. The getter lambda expression will be called every time the
		/// fluent parameter value is accessed.
		/// </summary>
		/// <typeparam name="T">Type of the base component.</typeparam>
		/// <param name="componentSelector">The getter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentIntReferenceParameter WithGetter<T>(Func<T, int> componentSelector)
			where T : IKrlStruct
		{
			// This selector returns a non-nullable int, so this path can never report an unset
			// value; compare the int? overload above.
			this.Parameter.Getter =
				parameter => componentSelector(parameter.GetValue<T>());

			return this;
		}

		public new FluentIntReferenceParameter WithGroup(string groupName)
		{
			base.WithGroup(groupName);
			return this;
		}

		public new FluentIntReferenceParameter WithKrlParameter(
			ParameterAttributes.IKrlParameterLogic parameterLogic)
		{
			base.WithKrlParameter(parameterLogic);
			return this;
		}

		public new FluentIntReferenceParameter WithKrlParameterName(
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
		public FluentIntReferenceParameter WithRange(int minimum, int maximum)
		{
			var valueRange = new ParameterAttributes.ValueRange(minimum, maximum);

			this.WithAttribute(valueRange);
			return this;
		}

		/// <summary>
		/// Sets the a setter for the int value. The setter lambda expression will be evaluated when the
		/// value is proposed by the user.
		/// </summary>
		/// <param name="setter">The setter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentIntReferenceParameter WithSetter(
			Action<ICommandParameter, int?> setter)
		{
			// Casting to int? lets a null proposal pass through to the setter, which accepts
			// int?.
			this.Parameter.Setter = (parameter, value) =>
				setter(parameter, (int?)value);

			return this;
		}

		/// <summary>
		/// Sets the a setter for the int value. The setter lambda expression will be evaluated when the
		/// value is proposed by the user.
		/// </summary>
		/// <typeparam name="T">Type of the base component.</typeparam>
		/// <param name="setter">The setter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentIntReferenceParameter WithSetter<T>(
			Action<T, int?> setter)
			where T : IKrlStruct
		{
			// The nullable cast here lets null pass through to the struct setter, as in the
			// non-generic overload.
			this.Parameter.Setter = (parameter, value) =>
				setter(parameter.GetValue<T>(), (int?)value);

			return this;
		}

		public new FluentIntReferenceParameter WithUnit(string unit)
		{
			base.WithUnit(unit);
			return this;
		}

		public new FluentIntReferenceParameter WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}
	}
}
