namespace Landalia.TechnologyCore
{
	using System;
	using System.Collections.Generic;
	using BelneVel.Krl2.Annotations;
	using BelneVel.Krl2.DataModel;

	/// <summary>
	/// Fluent wrapper over a command parameter that refers to a string field. It can also act as a
	/// position name, shown without its leading character.
	/// </summary>
	public class FluentStringReferenceParameter : FluentCommandParameterReference
	{
		public FluentStringReferenceParameter(
			[NotNull] CommandParameterReference parameter, [NotNull] IParameterBuilder builder)
			: base(parameter, builder)
		{
		}

		public new FluentStringReferenceParameter ForComponent(string componentName)
		{
			base.ForComponent(componentName);
			return this;
		}

		public new FluentStringReferenceParameter IsPersistent(bool value)
		{
			base.IsPersistent(value);
			return this;
		}

		public new FluentStringReferenceParameter Required(bool value)
		{
			base.Required(value);
			return this;
		}

		/// <summary>
		/// Adds a validator which checks that the string value has been specified.
		/// </summary>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringReferenceParameter Required()
		{
			return this.Required(true);
		}

		public new FluentStringReferenceParameter WithAllowedValue(string value, string displayName)
		{
			base.WithAllowedValue(value, displayName);
			return this;
		}

		public new FluentStringReferenceParameter WithAllowedValues(
			[NotNull] params string[] allowedValues)
		{
			base.WithAllowedValues(allowedValues);
			return this;
		}

		public new FluentStringReferenceParameter WithDisplayName(ParameterAttributes.IDisplayNameResolver displayNameResolver)
		{
			base.WithDisplayName(displayNameResolver);
			return this;
		}

		public new FluentStringReferenceParameter WithDisplayName(string displayName)
		{
			base.WithDisplayName(displayName);
			return this;
		}

		/// <summary>
		/// Sets the a getter for the string value. The getter lambda expression will be called every time the
		/// fluent parameter value is accessed.
		/// </summary>
		/// <param name="getter">The getter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns> 
		public FluentStringReferenceParameter WithGetter(
			Func<ICommandParameter, string> getter)
		{
			// The delegate is stored directly, with no wrapper, because its signature already
			// matches Getter.
			this.Parameter.Getter = getter;
			return this;
		}

		/// <summary>
		/// Sets the a getter for the string value. The getter lambda expression will be called every time the
		/// fluent parameter value is accessed.
		/// </summary>
		/// <typeparam name="T">Type of the base component.</typeparam>
		/// <param name="componentSelector">The getter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringReferenceParameter WithGetter<T>(Func<T, string> componentSelector)
			where T : IKrlStruct
		{
			this.Parameter.Getter = parameter =>
				componentSelector(parameter.GetValue<T>());

			return this;
		}

		public new FluentStringReferenceParameter WithGroup(string groupName)
		{
			base.WithGroup(groupName);
			return this;
		}

		public new FluentStringReferenceParameter WithKrlParameter(
			ParameterAttributes.IKrlParameterLogic parameterLogic)
		{
			base.WithKrlParameter(parameterLogic);
			return this;
		}

		public new FluentStringReferenceParameter WithKrlParameterName(
			string parameterName,
			int order)
		{
			base.WithKrlParameterName(parameterName, order);
			return this;
		}

		/// <summary>
		/// Sets the a setter for the string value. The setter lambda expression will be evaluated when the
		/// value is proposed by the user.
		/// </summary>
		/// <param name="setter">The setter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringReferenceParameter WithSetter(
			Action<ICommandParameter, string> setter)
		{
			// A non-string proposal throws InvalidCastException in the cast; null passes through.
			this.Parameter.Setter = (parameter, value) => setter(parameter, (string)value);

			return this;
		}

		/// <summary>
		/// Sets the a setter for the string value. The setter lambda expression will be
		/// evaluated when the value is proposed by the user.
		/// </summary>
		/// <typeparam name="T">Type of the base component.</typeparam>
		/// <param name="setter">The setter lambda expression.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringReferenceParameter WithSetter<T>(
			Action<T, string> setter)
			where T : IKrlStruct
		{
			this.Parameter.Setter = (parameter, value) =>
				setter(parameter.GetValue<T>(), (string)value);

			return this;
		}

		public new FluentStringReferenceParameter WithUniqueNameBehaviour(
			IVariableCommandParameter referencedParameter
			, string namePattern)
		{
			base.WithUniqueNameBehaviour(referencedParameter, namePattern);
			return this;
		}

		/// <summary>
		/// Adds a Displayunit for the value
		/// </summary>
		/// <param name="unit">The display unit.</param>
		public new FluentStringReferenceParameter WithUnit(string unit)
		{
			base.WithUnit(unit);
			return this;
		}

		public FluentStringReferenceParameter WithValidation(
			Func<string, IParameterValidationContext, string> validate)
		{
			this.WithValidation<string>(validate);
			return this;
		}

		public new FluentStringReferenceParameter WithValue(string value)
		{
			base.WithValue(value);
			return this;
		}

		public new FluentStringReferenceParameter WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}

		/// <summary>
		/// Marks the reference as a position name 
		/// and creates proxy getter and setter which handle the 'X' prefix of the reference.
		/// </summary>
		/// <returns>The builder instance.</returns>
		public FluentStringReferenceParameter SetAsPositionName()
		{
			// set marker for UI that it shall generate relative displayname
			this.Parameter.SetAsPositionName();

			// create proxy getter which removes / strips 'X' prefix from target value to get a clean name
			this.WithGetter(GetPositionName);

			// create proxy setter which extends target value by 'X' prefix
			this.WithSetter(SetPositionName);

			// Both proxies are installed through WithGetter and WithSetter. Calling either again
			// afterwards replaces the prefix handling.
			return this;
		}

		private void SetPositionName(ICommandParameter referencedParameter, string value)
		{
			// Changes proposed for a parameter that is not an IVariableCommandParameter are
			// dropped.
			if (referencedParameter is IVariableCommandParameter curParameter)
			{
				// proxy value changes upstream 
				curParameter.VariableName = "X" + value;
			}
		}

		private string GetPositionName(ICommandParameter referencedParameter)
		{
			// The guard also keeps Remove(0, 1) from throwing on an empty name.
			if (referencedParameter is IVariableCommandParameter curParameter &&
							// do not operate on empty names
							!string.IsNullOrWhiteSpace(curParameter.VariableName))
			{
				// remove x prefix for UI
				return curParameter.VariableName.Remove(0, 1);
			}
			// Null signals that there is no name to show, either because the parameter is not a
			// variable parameter or because its name is blank.
			return null;
		}
	}
}
