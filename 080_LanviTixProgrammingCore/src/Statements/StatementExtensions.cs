/*
 * Extension methods that store named values on property containers, adjust property flags, and
 * read variable declarations and the robot from statement trees. The set and create helpers look a
 * property up by name, reuse it when found and create it only when missing. Properties created by
 * SetPropertyValue or SetEnumPropertyValue get their rebuild, simulation-update and configure
 * flags turned off. Enum values are kept in string properties as member names, which
 * GetEnumPropertyValue parses back. The comment helpers default to the property name "Comment".
 */
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Statements
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public static class StatementExtensions
	{
		/// <summary>
		/// Passes null, so an existing "Comment" property is cleared to null rather than kept.
		/// </summary>
		public static IProperty CreateComment(this IPropertyContainer container)
		{
			return container.SetComment(null);
		}

		public static IProperty CreateComment(this IPropertyContainer container, string commentName)
		{
			return container.SetComment(null, commentName);
		}

		/// <summary>
		/// An existing property is reused whatever its type, and only its Value changes; otherwise
		/// a visible string property is created through SetPropertyValue.
		/// </summary>
		public static IProperty SetComment(this IPropertyContainer container, string value, string name)
		{
			IProperty property = container.GetProperty(name);
			if (property != null)
			{
				property.Value = value;
				return property;
			}

			return container.CreateProperty(name, value);
		}

		public static IProperty SetComment(this IPropertyContainer container, string value)
		{
			return container.SetComment(value, "Comment");
		}

		public static IProperty GetCommentProperty(this IPropertyContainer container)
		{
			return container.GetCommentProperty("Comment");
		}

		public static IProperty GetCommentProperty(this IPropertyContainer container, string commentName)
		{
			if (commentName == null) throw new ArgumentNullException("commentName");
			return container.GetProperty(commentName);
		}

		/// <summary>
		/// Goes through SetPropertyValue, so an existing property with this name is overwritten
		/// instead of a second one being added.
		/// </summary>
		public static IProperty CreateProperty<T>(this IPropertyContainer container, string name, T value)
		{
			return container.SetPropertyValue(name, value);
		}

		/// <summary>
		/// default(T) is null for reference types and zero or false for value types.
		/// </summary>
		public static IProperty CreateProperty<T>(this IPropertyContainer container, string name)
		{
			return container.CreateProperty<T>(name, default(T));
		}

		public static IProperty CreateReadonlyProperty<T>(this IPropertyContainer container, string name, T value)
		{
			var property = container.CreateProperty<T>(name, value);
			property.IsReadOnly = true;
			return property;
		}

		public static string GetComment(this IPropertyContainer container)
		{
			return container.GetComment("Comment");
		}

		/// <summary>
		/// A missing property or a null Value gives an empty string. A non-string Value gives null
		/// from the as cast, so a stored int 5 returns null, not "5".
		/// </summary>
		public static string GetComment(this IPropertyContainer container, string name)
		{
			IProperty property = container.GetProperty(name);
			if (property != null && property.Value != null)
			{
				return property.Value as string;
			}

			return string.Empty;
		}

		/// <summary>
		/// A missing property, a non-string value or blank text all give LineSpan.Empty; only real
		/// text reaches LineSpan.FromString.
		/// </summary>
		public static LineSpan GetLineSpan(this IPropertyContainer container)
		{
			string source = container.GetProperty("LineSpan")?.Value as string;
			if (source != null && !string.IsNullOrWhiteSpace(source))
			{
				return LineSpan.FromString(source);
			}

			return LineSpan.Empty;
		}

		public static void SetLineSpan(this IPropertyContainer container, LineSpan value)
		{
			// The span is kept as hidden text that GetLineSpan parses back, and Order is set to -1
			// on every call, also for an existing property.
			container.SetPropertyValue("LineSpan", value.ToString(), false).Order = -1;
		}

		/// <summary>
		/// Parses the stored string case-insensitively, so "left" and "Left" give the same member.
		/// A missing property, blank text or a non-enum T returns defaultValue. A non-string Value
		/// throws InvalidCastException, and unknown text makes Enum.Parse throw.
		/// </summary>
		public static T GetEnumPropertyValue<T>(this IPropertyContainer container, string name, T defaultValue)
		{
			IProperty property = container.GetProperty(name);
			if (property == null)
			{
				return defaultValue;
			}

			Type type = typeof(T);
			if (type.IsEnum)
			{
				string value = (string) property.Value;
				if (string.IsNullOrWhiteSpace(value))
				{
					return defaultValue;
				}

				return (T) Enum.Parse(type, value, true);
			}

			return defaultValue;
		}

		/// <summary>
		/// The factory runs only for a missing property; a found one is cast with (T), which throws
		/// InvalidCastException if the stored value has another type.
		/// </summary>
		public static T GetPropertyValue<T>(this IPropertyContainer container, string name, Func<T> defaultValue)
		{
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}

			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			if (defaultValue == null)
			{
				throw new ArgumentNullException("defaultValue");
			}

			IProperty property = container.GetProperty(name);
			if (property != null)
			{
				return (T) property.Value;
			}

			return defaultValue();
		}

		public static T GetPropertyValue<T>(this IPropertyContainer container, string name)
		{
			// This factory throws, so a missing property raises ArgumentOutOfRangeException naming
			// it.
			return container.GetPropertyValue<T>(
				name,
				() => throw new ArgumentOutOfRangeException("name",
					$"A property with the name '{name}' could not be found.")
			);
		}

		public static T GetPropertyValue<T>(this IPropertyContainer container, string name, T defaultValue)
		{
			return container.GetPropertyValue(name, () => defaultValue);
		}

		/// <summary>
		/// The text of a property (names of variables and forms are kept as text); a missing property
		/// throws like <see cref="GetPropertyValue{T}(IPropertyContainer, string)"/>.
		/// </summary>
		public static string GetPropertyValue(this IPropertyContainer container, string name)
		{
			// Reading as object avoids a cast failure for any stored type, and a present property
			// with a null Value returns null.
			return container.GetPropertyValue<object>(name)?.ToString();
		}

		public static IProperty SetEnumPropertyValue<T>(this IPropertyContainer container, string name, T value)
		{
			return container.SetEnumPropertyValue(name, value, true);
		}

		/// <summary>
		/// For a flags combination with no name of its own, such as Red | Blue, Enum.GetName
		/// returns null, so ToString gives "Red, Blue", which Enum.Parse reads back.
		/// </summary>
		public static IProperty SetEnumPropertyValue<T>(this IPropertyContainer container, string name, T value,
			bool visible)
		{
			if (!typeof(T).IsEnum)
			{
				return container.SetPropertyValue(name, value, visible);
			}

			IProperty property = container.GetProperty(name);
			if (property == null)
			{
				// Enum values go into a string property, matching GetEnumPropertyValue and
				// EnsureProperty.
				property = container.CreateProperty(typeof(string), PropertyConstraintType.WritableMemberOfContainer, name);
				property.IsVisible = visible;
				if (property is IComponentProperty componentProperty)
				{
					componentProperty.RebuildsComponentWhenChanged = false;
					componentProperty.UpdatesSimulationWhenChanged = false;
					componentProperty.ConfiguresComponentWhenChanged = false;
				}
			}

			// The member's own name: a [Flags] enum with several zero names would write all of them before it.
			property.Value = Enum.GetName(typeof(T), value) ?? value.ToString();
			return property;
		}

		public static IProperty SetInvisible(this IProperty property)
		{
			property.IsVisible = false;
			return property;
		}

		public static IProperty SetPropertyValue<T>(this IPropertyContainer container, string name, T value)
		{
			return container.SetPropertyValue<T>(name, value, true);
		}

		public static IProperty SetPropertyValue<T>(this IPropertyContainer container, string name, T value,
			bool visible)
		{
			// The visible argument applies only when the property is created, so an existing
			// hidden property stays hidden.
			IProperty property = container.GetProperty(name);
			if (property == null)
			{
				property = container.CreateProperty(typeof(T), PropertyConstraintType.WritableMemberOfContainer, name);
				property.IsVisible = visible;
				if (property is IComponentProperty componentProperty)
				{
					componentProperty.RebuildsComponentWhenChanged = false;
					componentProperty.UpdatesSimulationWhenChanged = false;
					componentProperty.ConfiguresComponentWhenChanged = false;
				}
			}

			property.Value = value;
			return property;
		}

		/// <summary>
		/// All three flags take the same value, and a property that is not an IComponentProperty is
		/// returned unchanged.
		/// </summary>
		public static IProperty SetRebuildBehaviour(this IProperty property, bool rebuild)
		{
			if (property == null) throw new ArgumentNullException("property");

			if (property is IComponentProperty componentProperty)
			{
				componentProperty.RebuildsComponentWhenChanged = rebuild;
				componentProperty.UpdatesSimulationWhenChanged = rebuild;
				componentProperty.ConfiguresComponentWhenChanged = rebuild;
			}

			return property;
		}

		public static IProperty SetEditableDuringSimulation(this IProperty property, bool editable)
		{
			if (property == null) throw new ArgumentNullException("property");

			if (property is IComponentProperty componentProperty)
			{
				componentProperty.IsEditableDuringSimulation = editable;
			}

			return property;
		}

		public static IProperty SetReadonly(this IProperty property)
		{
			property.IsReadOnly = true;
			return property;
		}

		/// <summary>
		/// Each enum name is used for all three constructor arguments, and existing allowed values
		/// are not removed first.
		/// </summary>
		public static IProperty SetAllowedValuesFromEnum<T>(this IProperty property)
		{
			var type = typeof(T);
			if (!type.IsEnum)
				throw new InvalidOperationException($"Specified type {type} is not an enum.");

			foreach (var name in Enum.GetNames(type))
			{
				property.AllowedValues.Add(new PropertyAllowedValue(name, name, name));
			}

			return property;
		}

		public static IProperty EnsureProperty<T>(this IPropertyContainer container, string name,
			PropertyConstraintType constraintType, Action<IProperty> init)
		{
			return container.EnsureProperty(typeof(T), name, constraintType, init);
		}

		public static IProperty EnsureProperty(this IPropertyContainer container, Type type, string name,
			PropertyConstraintType constraintType, Action<IProperty> init)
		{
			// init is checked before the lookup, so a null init throws even when the property
			// exists; an existing property is returned without running init or checking its type.
			if (init == null)
				throw new ArgumentNullException("init");

			var property = container.GetProperty(name);
			if (property != null)
				return property;

			// Enum types become string properties, the form SetEnumPropertyValue writes.
			if (type.IsEnum)
			{
				type = typeof(string);
			}

			property = container.CreateProperty(type, constraintType, name);
			init.Invoke(property);
			return property;
		}

		public static void RemoveProperty(this IPropertyContainer container, string propertyName)
		{
			if (container == null) throw new ArgumentNullException("container");
			if (propertyName == null) throw new ArgumentNullException("propertyName");

			var property = container.GetProperty(propertyName);
			if (property != null)
				container.DeleteProperty(property);
		}

		public static IEnumerable<ILanviTixVariableDeclarationStatement> GetParameterDeclarations(this IRoutine routine)
		{
			return routine.GetVariableDeclarations(true);
		}

		/// <summary>
		/// Parameters come first, sorted by ParameterIndex (indexes 2, 0, 1 are yielded as 0, 1,
		/// 2), then the locals in statement order unless parametersOnly is set.
		/// </summary>
		public static IEnumerable<ILanviTixVariableDeclarationStatement> GetVariableDeclarations(this IRoutine routine, bool parametersOnly)
		{
			foreach (var declaration in routine.Statements.GetVariableDeclarations(x =>
				         x.ParameterType != FunctionParameterType.None).OrderBy(x => x.ParameterIndex))
				yield return declaration;

			if (!parametersOnly)
			{
				foreach (var declaration in routine.Statements.GetVariableDeclarations(x =>
					         x.ParameterType == FunctionParameterType.None))
					yield return declaration;
			}
		}

		public static IRobotController GetRobotController(this IStatement statement)
		{
			// Returns null when the routine, program or executor is missing; an executor that is
			// not an IRobotExecutor makes the cast throw.
			return ((IRobotExecutor)statement.Routine?.Program?.Executor)?.Controller;
		}

		public static ISimComponent GetRobot(this IStatement statement)
		{
			return statement.Routine?.Program?.Executor?.Node?.Component;
		}

		/// <summary>
		/// Pre-order and depth-first: a statement is tested before the declarations nested inside
		/// it, at any depth.
		/// </summary>
		private static IEnumerable<ILanviTixVariableDeclarationStatement>
			GetVariableDeclarations(this IEnumerable<IStatement> statements,
				Predicate<ILanviTixVariableDeclarationStatement> filter)
		{
			foreach (var statement in statements)
			{
				if (statement is ILanviTixVariableDeclarationStatement vardef && filter(vardef))
					yield return vardef;

				if (statement is IStatementScope scope)
				{
					foreach (var def in scope.Statements.GetVariableDeclarations(filter))
						yield return def;
				}
			}
		}
	}
}
