namespace Landalia.TechnologyCore
{
	using System;
	using BelneVel.Krl2.Annotations;
	using BelneVel.Krl2.DataModel;

	/// <summary>
	/// Fluent wrapper over a command parameter that refers to a double field. Each method forwards
	/// to the base builder and returns this same typed instance, so a chain keeps the
	/// double-specific overloads available.
	/// </summary>
	public class FluentDoubleReferenceParameter : FluentCommandParameterReference
	{
		public FluentDoubleReferenceParameter(
			[NotNull] CommandParameterReference parameter, [NotNull] IParameterBuilder builder)
			: base(parameter, builder)
		{
		}

		/// <summary>
		/// The "new" members hide the base versions only to narrow the return type. A call through
		/// a base-typed variable reaches the base method and returns the base builder type.
		/// </summary>
		public new FluentDoubleReferenceParameter ForComponent(string componentName)
		{
			base.ForComponent(componentName);
			return this;
		}

		public new FluentDoubleReferenceParameter IsPersistent(bool value)
		{
			base.IsPersistent(value);
			return this;
		}

		public new FluentDoubleReferenceParameter Required(bool value)
		{
			base.Required(value);
			return this;
		}

		/// <summary>
		/// Adds a validator which checks that the referenced double value has been specified.
		/// </summary>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentDoubleReferenceParameter Required()
		{
			return this.Required(true);
		}

		/// <summary>
		/// Not marked "new": the double argument is a different overload from the base method, so
		/// it only adds to the overload set.
		/// </summary>
		public FluentDoubleReferenceParameter WithAllowedValue(double value, string displayName)
		{
			base.WithAllowedValue(value, displayName);
			return this;
		}

		public new FluentDoubleReferenceParameter WithAllowedValues(
			[NotNull] params double[] allowedValues)
		{
			base.WithAllowedValues(allowedValues);
			return this;
		}

		public new FluentDoubleReferenceParameter WithDisplayName(string displayName)
		{
			base.WithDisplayName(displayName);
			return this;
		}

		public new FluentDoubleReferenceParameter WithDisplayName(ParameterAttributes.IDisplayNameResolver displayNameResolver)
		{
			base.WithDisplayName(displayNameResolver);
			return this;
		}

		/// <summary>
		/// Sets the a getter for the double value. The getter lambda expression will be called every time the
		/// fluent parameter value is accessed.
		/// </summary>
		/// <param name="getter">The getter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns> 
		public FluentDoubleReferenceParameter WithGetter(
			Func<ICommandParameter, double?> getter)
		{
			// The wrapper lambda adapts the typed delegate to the untyped Getter. A null getter
			// fails only when the value is first read, not here.
			this.Parameter.Getter = parameter => getter(parameter);
			return this;
		}

		/// <summary>
		/// Sets the a getter for the double value. The getter lambda expression will be called every time the
		/// fluent parameter value is accessed.
		/// </summary>
		/// <typeparam name="T">Type of the base component.</typeparam>
		/// <param name="componentSelector">The getter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentDoubleReferenceParameter WithGetter<T>(Func<T, double?> componentSelector)
			where T : IKrlStruct
		{
			// GetValue<T> is evaluated on every read, so the selector always sees the current
			// state of the referenced struct and never a snapshot.
			this.Parameter.Getter =
				parameter => componentSelector(parameter.GetValue<T>());

			return this;
		}

		public new FluentDoubleReferenceParameter WithGroup(string groupName)
		{
			base.WithGroup(groupName);
			return this;
		}

		public new FluentDoubleReferenceParameter WithKrlParameter(
			ParameterAttributes.IKrlParameterLogic parameterLogic)
		{
			base.WithKrlParameter(parameterLogic);
			return this;
		}

		public new FluentDoubleReferenceParameter WithKrlParameterName(
			string parameterName,
			int order)
		{
			base.WithKrlParameterName(parameterName, order);
			return this;
		}

		/// <summary>
		/// Adds a validator which checks if the double value is in the specified range.
		/// </summary>
		/// <param name="minimum">The minimum value.</param>
		/// <param name="maximum">The maximum value.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentDoubleReferenceParameter WithRange(double minimum, double maximum)
		{
			// Minimum and maximum pass through unchecked. A call such as WithRange(10, 5) is
			// stored as given.
			var valueRange = new ParameterAttributes.ValueRange(minimum, maximum);

			this.WithAttribute(valueRange);
			return this;
		}

		/// <summary>
		/// Sets the a setter for the double value. The setter lambda expression will be evaluated when the
		/// value is proposed by the user.
		/// </summary>
		/// <typeparam name="T">Type of the base component.</typeparam>
		/// <param name="componentSelector">The setter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentDoubleReferenceParameter WithSetter<T>(
			Action<T, double?> componentSelector)
			where T : IKrlStruct
		{
			// The nullable cast lets a null proposal reach the selector as null.
			this.Parameter.Setter = (parameter, value) =>
				componentSelector(parameter.GetValue<T>(), (double?)value);

			return this;
		}

		/// <summary>
		/// Sets the a setter for the double value. The setter lambda expression will be evaluated when the
		/// value is proposed by the user.
		/// </summary>
		/// <param name="setter">The setter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentDoubleReferenceParameter WithSetter(
			Action<ICommandParameter, double?> setter)
		{
			// This overload casts to nullable double, like the generic setter. A null
			// proposed value reaches the setter as null.
			this.Parameter.Setter = (parameter, value) =>
				setter(parameter, (double?)value);

			return this;
		}

		public new FluentDoubleReferenceParameter WithUnit(string unit)
		{
			base.WithUnit(unit);
			return this;
		}

		public FluentDoubleReferenceParameter WithValue(double value)
		{
			// The boxing cast picks the object overload of WithValue; without it the call would
			// resolve back to this method.
			this.WithValue((object)value);
			return this;
		}

		public new FluentDoubleReferenceParameter WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}
	}
}
