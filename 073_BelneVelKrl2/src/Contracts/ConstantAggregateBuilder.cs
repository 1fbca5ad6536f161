/*
 * Builds a KRL constant aggregate from a parsed string, a template or an aggregate. Component
 * removals and additions are queued, and Configure applies them to the template's value. The typed
 * WithComponent overloads wrap a bool, char, int, double or string, and WithEnumComponent wraps an
 * enum value name, into the matching constant. All of them pass that constant to the IKrlConstant
 * overload, which rejects null.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal class ConstantAggregateBuilder : BuilderBase<IKrlConstantAggregate, ConstantAggregate>, IConstantAggregateBuilder, IUninitializedConstantAggregateBuilder
	{
		public override IKrlConstantAggregate Configure(ConstantAggregate template)
		{
			// Removals run before additions, so removing and then re-adding a name swaps in the
			// new component. A name the template does not contain is ignored.
			foreach (string name in componentsToRemove)
			{
				AggregateComponent component = template.Value.GetComponent(name);
				if (component != null)
					template.Value.Components.Remove(component);
			}
			foreach (AggregateComponent component in components)
			{
				template.Value.AddComponent(component);
			}
			return template;
		}

		public IConstantAggregateBuilder FromString(string aggregate)
		{
			var typedAggregate = Statements.FromString<IKrlAggregate>(aggregate);
			return FromAggregate(typedAggregate);
		}

		public IConstantAggregateBuilder FromTemplate(IKrlConstantAggregate template)
		{
			SetTemplate(template);
			return this;
		}

		public IConstantAggregateBuilder FromAggregate([NotNull] IKrlAggregate aggregate)
		{
			if (aggregate == null)
				throw new ArgumentNullException(nameof(aggregate));

			Aggregate templateAggregate;
			// The builder edits a Clone of an object-model aggregate, or a fresh parse of the KRL
			// text of any other implementation, rather than the passed object.
			if (aggregate is Aggregate)
			{
				templateAggregate = (Aggregate)((Aggregate)aggregate).Clone();
			}
			else
			{
				templateAggregate = Statements.FromString<Aggregate>(aggregate.ToKrl());
			}

			return FromTemplate(new ConstantAggregate(templateAggregate));
		}

		public IConstantAggregateBuilder WithComponent(string name, int value)
		{
			return WithComponent(name, new ConstantInteger(value));
		}

		public IConstantAggregateBuilder RemoveComponent([NotNull]string name)
		{
			if (name == null) throw new ArgumentNullException(nameof(name));

			componentsToRemove.Add(name);
			return this;
		}
		public IConstantAggregateBuilder WithComponent(string name, bool value)
		{
			return WithComponent(name, new ConstantBool(value));
		}

		public IConstantAggregateBuilder WithComponent(string name, char value)
		{
			return WithComponent(name, new ConstantChar(value));
		}

		public IConstantAggregateBuilder WithComponent(string name, double value)
		{
			return WithComponent(name, new ConstantReal(value));
		}

		public IConstantAggregateBuilder WithComponent(string name, [NotNull] string value)
		{
			if (value == null) throw new ArgumentNullException(nameof(value));
			return WithComponent(name, new ConstantString(value));
		}

		public IConstantAggregateBuilder WithComponent(string name, IKrlConstant constant)
		{
			if (constant == null) throw new ArgumentNullException(nameof(constant));

			// Components are kept in call order and added in that order by Configure; nothing here
			// checks for repeated names.
			components.Add(new AggregateComponent(name, constant));
			return this;
		}

		public IConstantAggregateBuilder WithEnumComponent(string name, string value)
		{
			return WithComponent(name, new ConstantEnum(value));
		}

		private readonly List<AggregateComponent> components = new List<AggregateComponent>();
		/// <summary>
		/// Removal names compare case-insensitively, so RemoveComponent("x") and
		/// RemoveComponent("X") count once.
		/// </summary>
		private readonly HashSet<string> componentsToRemove = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	}
}
