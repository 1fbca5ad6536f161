namespace Landalia.TechnologyCore
{
	using System;
	using BelneVel.Krl2.Annotations;

	/// <summary>
	/// Fluent builder for a parameter that holds a string directly, with display options for image
	/// and markdown rendering.
	/// </summary>
	public class FluentStringCommandParameter : FluentCommandParameter
	{
		public FluentStringCommandParameter(
			[NotNull] CommandParameter parameter, [NotNull] IParameterBuilder builder)
			: base(parameter, builder)
		{
		}

		public new FluentStringCommandParameter IsPersistent(bool value)
		{
			base.IsPersistent(value);
			return this;
		}

		public new FluentStringCommandParameter Required(bool value)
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
		public FluentStringCommandParameter Required()
		{
			return this.Required(true);
		}

		/// <summary>
		/// Display all <see cref="ParameterUrlValue" />s as image content.
		/// </summary>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringCommandParameter UseImage()
		{
			return this.UseImage(true);
		}

		/// <summary>
		/// Display all <see cref="ParameterUrlValue" />s as image content.
		/// </summary>
		/// <param name="showDisplayName">
		/// If <see langword="true"/> the display name of the parameter is shown too.
		/// </param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringCommandParameter UseImage(bool showDisplayName)
		{
			// Reuses an existing display options attribute so only one stays on the parameter. The
			// fields set below overwrite earlier image or markdown settings.
			if (!this.Parameter.TryGetAttribute<ParameterAttributes.IDisplayOptions>(out var attribute))
			{
				attribute = new ParameterAttributes.DisplayOptions();
				this.Parameter.AddAttribute(attribute);
			}

			attribute.ControlType = ParameterAttributes.ControlType.Image;
			attribute.ShowDisplayName = showDisplayName;

			return this;
		}

		/// <summary>
		/// Display all <see cref="ParameterUrlValue" />s with additional markdown configuration.
		/// </summary>
		/// <param name="showDisplayName">
		/// If <see langword="true"/> the display name of the parameter is shown too.
		/// </param>
		/// <param name="maxHeight">The maximum height of the markdown container.</param>
		/// <param name="showBorder">If <see langword="true"/> the border will be shown.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringCommandParameter UseMarkdown(
			bool showDisplayName,
			int maxHeight,
			bool showBorder)
		{
			// Shares the attribute with UseImage, so whichever of the two is called last decides
			// the control type.
			if (!this.Parameter.TryGetAttribute<ParameterAttributes.IDisplayOptions>(out var attribute))
			{
				attribute = new ParameterAttributes.DisplayOptions();
				this.Parameter.AddAttribute(attribute);
			}

			attribute.ControlType = ParameterAttributes.ControlType.MarkDown;
			attribute.ShowDisplayName = showDisplayName;
			attribute.MaxHeight = maxHeight;
			attribute.ShowBorder = showBorder;
			return this;
		}

		/// <summary>
		/// Display all <see cref="ParameterUrlValue" />s as markdown content.
		/// </summary>
		/// <param name="showDisplayName">
		/// If <see langword="true"/> the display name of the parameter is shown too.
		/// </param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringCommandParameter UseMarkdown(bool showDisplayName)
		{
			// int.MaxValue as the maximum height means the height is effectively unbounded.
			return this.UseMarkdown(showDisplayName, int.MaxValue, false);
		}

		/// <summary>
		/// Display all <see cref="ParameterUrlValue" />s with additional markdown configuration.
		/// </summary>
		/// <param name="showDisplayName">
		/// If <see langword="true"/> the display name of the parameter is shown too.
		/// </param>
		/// <param name="maxHeight">The maximum height of the markdown container.</param>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringCommandParameter UseMarkdown(
			bool showDisplayName, int maxHeight)
		{
			return this.UseMarkdown(showDisplayName, maxHeight, false);
		}

		/// <summary>
		/// Display all <see cref="ParameterUrlValue" />s as markdown content.
		/// </summary>
		/// <returns>
		/// The builder instance.
		/// </returns>
		public FluentStringCommandParameter UseMarkdown()
		{
			return this.UseMarkdown(false);
		}

		public new FluentStringCommandParameter WithAllowedValue(string value, string displayName, string description)
		{
			base.WithAllowedValue(value, displayName, description);
			return this;
		}

		public new FluentStringCommandParameter WithAllowedValue(string value, string displayName)
		{
			// Passes a null description, which the three-argument overload forwards unchanged to
			// the base.
			return this.WithAllowedValue(value, displayName, null);
		}

		public new FluentStringCommandParameter WithAllowedValues(
			[NotNull] params string[] allowedValues)
		{
			base.WithAllowedValues(allowedValues);
			return this;
		}

		public new FluentStringCommandParameter WithCategory(string categoryName)
		{
			base.WithCategory(categoryName);
			return this;
		}

		[Obsolete("Use the overload with the IDisplayNameResolver interface.")]
		public new FluentStringCommandParameter WithDisplayName(Func<string> displayNameResolver)
		{
			base.WithDisplayName(displayNameResolver);
			return this;
		}

		public new FluentStringCommandParameter WithDisplayName(string displayName)
		{
			base.WithDisplayName(displayName);
			return this;
		}

		public new FluentStringCommandParameter WithGroup(string groupName)
		{
			base.WithGroup(groupName);
			return this;
		}

		public FluentStringCommandParameter WithGroup(string groupName, ParameterAttributes.ISharedAction action)
		{
			base.WithGroup(groupName, action);
			return this;
		}

		public new FluentStringCommandParameter WithKrlParameter(
			ParameterAttributes.IKrlParameterLogic parameterLogic)
		{
			base.WithKrlParameter(parameterLogic);
			return this;
		}

		public new FluentStringCommandParameter WithKrlParameterName(
			string value,
			int order)
		{
			base.WithKrlParameterName(value, order);
			return this;
		}

		public new FluentStringCommandParameter WithUniqueNameBehaviour(IVariableCommandParameter referencedParameter
			, string namePattern)
		{
			base.WithUniqueNameBehaviour(referencedParameter, namePattern);
			return this;
		}

		public new FluentStringCommandParameter WithUnit(string unit)
		{
			base.WithUnit(unit);
			return this;
		}

		public FluentStringCommandParameter WithValidation(
			Func<string, IParameterValidationContext, string> validate)
		{
			// The explicit type argument selects the generic base validation instead of recursing
			// into this overload.
			this.WithValidation<string>(validate);
			return this;
		}

		public new FluentStringCommandParameter WithValue(string value)
		{
			base.WithValue(value);
			return this;
		}

		public new FluentStringCommandParameter WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}
	}
}
