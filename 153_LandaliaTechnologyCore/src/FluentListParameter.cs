/*
 * Builds a list-valued parameter: a CommandParameterGroup whose value is a ParameterList<T>, with
 * NoValidationContext as its validation context and AlwaysEnabled as its display mode. Most
 * element methods only append a configuration action to the list's ElementConfigurations; each
 * action receives an element parameter and an ElementConfiguration<T>. The add and remove commands
 * are action parameters placed inside the list itself, and their handlers find the list again
 * through the action parameter's Container. Every list method reads the list back through the
 * ParameterList property, so each one depends on the value the constructor stored.
 */
namespace Landalia.TechnologyCore
{
	using System;

	public class FluentListParameter<T> : FluentCommandParameter
	{
		public FluentListParameter(string name, IParameterBuilder builder)
			: base(
				new CommandParameterGroup(name, typeof(ParameterList<T>))
				{
					ValidationContext = NoValidationContext.Instance
				},
				builder)
		{
			// ParameterList reads this value back with an as cast. If Value is later replaced by
			// anything that is not a ParameterList<T>, every method that uses ParameterList throws
			// a NullReferenceException.
			this.Parameter.Value = new ParameterList<T>();
			this.WithDisplayMode(ParameterAttributes.DisplayModes.AlwaysEnabled);
		}

		private ParameterList<T> ParameterList
		{
			get { return this.Parameter.Value as ParameterList<T>; }
		}
		
		/// <summary>
		/// Configures the element parameter that will be created with every new object.
		/// </summary>
		/// <param name="parameterConfigurationAction">
		/// The configuration action.
		/// </param>
		/// <returns>
		/// The list configuration.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="parameterConfigurationAction"/> is <see langword="null" />.
		/// </exception>
		public FluentListParameter<T> ConfigureElement(Action<ICommandParameter,
			ElementConfiguration<T>> parameterConfigurationAction)
		{
			if (parameterConfigurationAction == null)
			{
				throw new ArgumentNullException(nameof(parameterConfigurationAction));
			}

			// Configurations accumulate in call order, and none replaces another. Two calls
			// register two actions.
			this.ParameterList.ElementConfigurations.Add(parameterConfigurationAction);

			return this;
		}

		/// <summary>
		/// Configures the element parameter that will be created with every new object.
		/// </summary>
		/// <remarks>
		/// This is actually a shortcut for <see cref="ConfigureElement(Action{ICommandParameter, ElementConfiguration{T}})"/>.
		/// </remarks>
		/// <param name="parameterConfigurationAction">
		/// The configuration action.
		/// </param>
		/// <returns>
		/// The list configuration.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="parameterConfigurationAction"/> is <see langword="null" />.
		/// </exception>
		public FluentListParameter<T> ConfigureElement(Action<ICommandParameter> parameterConfigurationAction)
		{
			if (parameterConfigurationAction == null)
			{
				throw new ArgumentNullException(nameof(parameterConfigurationAction));
			}

			// Adapts the one-argument action to the stored two-argument form and drops the
			// ElementConfiguration argument.
			this.ParameterList.ElementConfigurations.Add(
				(parameter, configuration) =>
				{
					parameterConfigurationAction(parameter);
				});

			return this;
		}

		public FluentListParameter<T> WithAddCommand(string addButtonText)
		{
			// The command is built by its own new builder rather than by this instance's builder,
			// with AddElement as its handler.
			var addCommand = ParameterBuilder.CreateNew()
				.CreateActionParameter("AddElement")
				.WithDisplayName(addButtonText)
				.WithAction(this.AddElement).Parameter;

			this.ParameterList.AddParameter(addCommand);

			return this;
		}

		public new FluentListParameter<T> WithCategory(string categoryName)
		{
			base.WithCategory(categoryName);
			return this;
		}

		public new FluentListParameter<T> WithCategoryAction(ParameterAttributes.ISharedAction action)
		{
			base.WithCategoryAction(action);
			return this;
		}

		/// <summary>
		/// Defines, how the group is enabled or disabled regarding all children parameters.
		/// </summary>
		/// <param name="mode">The display mode that shall be applied for every element.</param>
		/// <returns>The builder instance</returns>
		public FluentListParameter<T> WithDisplayMode(ParameterAttributes.DisplayModes mode)
		{
			this.Parameter.AddAttribute(new ParameterAttributes.GroupDisplayBehaviour(mode));
			return this;
		}

		public FluentListParameter<T> WithElementCategory(
			Func<T, string> computeCategoryName)
		{
			return this.ConfigureElement(
				(parameter, i) =>
				{
					// The category is computed from the element's value v through
					// SetValueDependency, not fixed when the element is configured.
					parameter.SetValueDependency<T>((p, v) =>
					{
						var categoryName = computeCategoryName(v);
						p.SetCategory(categoryName);
					});
				});
		}

		public FluentListParameter<T> WithElementCategoryAction(ParameterAttributes.ISharedAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			return this.ConfigureElement(
				parameter =>
				{
					parameter.SetCategoryAction(action);
				});
		}

		public FluentListParameter<T> WithElementDisplayName(
			string displayNamePattern)
		{
			// The index is zero-based, so the first element (index 0) formats the pattern "Point
			// {0}" as "Point 1". A pattern without {0} is used unchanged.
			this.ConfigureElement((parameter, i) =>
				parameter.SetDisplayName(
				string.Format(displayNamePattern, i.Index + 1)));

			return this;
		}

		public FluentListParameter<T> WithElementGroup(
			string displayNamePattern)
		{
			this.ConfigureElement((parameter, i) =>
				parameter.SetGroup(
				string.Format(displayNamePattern, i.Index + 1)));

			return this;
		}

		public FluentListParameter<T> WithElementValidation(
			Func<T, IParameterValidationContext, string> validate)
		{
			// The same validate delegate is registered on each configured element.
			this.ConfigureElement((parameter, i) =>
				parameter.AddValidation(validate));

			return this;
		}

		public FluentListParameter<T> WithElementGroup(
			Func<T, string> computeGroupName)
		{
			return this.ConfigureElement(
				(parameter, i) =>
				{
					parameter.SetValueDependency<T>((p, v) =>
					{
						var groupName = computeGroupName(v);
						p.SetGroup(groupName);
					});
				});
		}

		public FluentListParameter<T> WithElementGroupAction(ParameterAttributes.ISharedAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			return this.ConfigureElement(
				parameter =>
				{
					parameter.SetGroupAction(action);
				});
		}

		public FluentListParameter<T> WithElementKrlParameterName(
			string parameterNamePattern)
		{
			// Unlike the display name and group patterns, this pattern is stored unformatted as
			// ParameterName, with no index substituted here.
			this.ConfigureElement((p, i) =>
				p.SetKrlParameterLogic(
				new ParameterAttributes.ListElementLogic<T>
				{
					ParameterName = parameterNamePattern,

				}));

			return this;
		}

		/// <summary>
		/// Setup a parameter configuration and add a command to remove the element from the list.
		/// The command will use the index as display name.
		/// </summary>
		/// <returns>The builder instance</returns>
		public FluentListParameter<T> WithElementRemoveCommand()
		{
			this.ConfigureElement((p, i) =>
			{
				// The label is one-based: index 2 gives "Remove 3".
				i.AddRemoveCommand($"Remove {i.Index + 1}");
			});

			return this;
		}

		public FluentListParameter<T> WithElementRemoveCommand(Func<ElementConfiguration<T>, string> computeDisplayName)
		{
			return this.ConfigureElement((parameter, configuration) =>
			{
				configuration.AddRemoveCommand(computeDisplayName(configuration));
			});
		}

		public FluentListParameter<T> WithElementRemoveCommand(Func<T, string> computeDisplayName)
		{
			return this.ConfigureElement((parameter, i) =>
			{
				// The resolver gets the element parameter and computeDisplayName, so the command's
				// label comes from the element's value instead of a fixed string.
				var displayName = new ParameterAttributes
					.ValueDependentDisplayNameResolver<T>(parameter, computeDisplayName);

				i.AddRemoveCommand(displayName);
			});
		}

		public FluentListParameter<T> WithElementValue(Func<ElementConfiguration<T>, T> computeValue)
		{
			this.ConfigureElement((p, i) =>
			{
				// computeValue gets the ElementConfiguration, so the value can depend on the
				// element, for example on its Index.
				p.Value = computeValue(i);
			});

			return this;
		}

		public FluentListParameter<T> WithElementValue(Func<T> value)
		{
			this.ConfigureElement((parameter, i) =>
			{
				// value() runs once for each configuration run. Through
				// WithElementValue<TElement>, each element therefore gets its own new TElement
				// instead of sharing one instance.
				var useElement = value();
				parameter.Value = useElement;
			});

			return this;
		}

		public FluentListParameter<T> WithElementValue<TElement>()
			where TElement : T, new()
		{
			return this.WithElementValue(() => new TElement());
		}

		public new FluentListParameter<T> WithGroup(string groupName)
		{
			base.WithGroup(groupName);
			return this;
		}

		public FluentListParameter<T> WithGroup(string groupName, ParameterAttributes.ISharedAction action)
		{
			base.WithGroup(groupName, action);
			return this;
		}

		public FluentListParameter<T> WithMaximumCount(int maximum)
		{
			// Only stores the limit on the list. Nothing here compares it with the current count.
			this.ParameterList.Maximum = maximum;
			return this;
		}

		public FluentListParameter<T> WithRemoveCommand(
			string removeCommandDisplayName)
		{
			var removeCommand = ParameterBuilder.CreateNew()
				.CreateActionParameter("RemoveElement")
				.WithDisplayName(removeCommandDisplayName)
				.WithAction(this.RemoveElement).Parameter;

			this.ParameterList.AddParameter(removeCommand);

			return this;
		}

		public new FluentListParameter<T> WithVisibility(bool value)
		{
			base.WithVisibility(value);
			return this;
		}

		private void AddElement(ICommandParameter actionParameter)
		{
			// If Container is not a ParameterList<T>, for example a different element type, the
			// click does nothing.
			var list = actionParameter.Container as ParameterList<T>;

			if (list != null)
			{
				list.Add(this.GetValue());
			}
		}

		private T GetValue()
		{
			// New elements start as default(T): null for reference types and 0 for int.
			return default(T);
		}

		private void RemoveElement(ICommandParameter actionParameter)
		{
			var list = actionParameter.Container as ParameterList<T>;

			if (list != null)
			{
				// Always removes the last element, whichever element the user is viewing.
				list.RemoveLast();
			}
		}
	}
}
