/*
 * A fluent builder for KRL aggregates. Exactly one of FromString, FromTemplate, Empty, or the
 * uninitialized WithComponent must run first. Each of them sets the BuilderTarget that Build
 * needs. WithComponent and RemoveComponent only queue changes in the two fields below. Build
 * creates a fresh Aggregate from the target and hands it to Configure, which applies the queued
 * removals and then the queued additions. The queues are never cleared, so every later Build call
 * applies them again to a new object.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    internal class AggregateBuilder : BuilderBase<IKrlAggregate, Aggregate>, IAggregateBuilder, IUninitializedAggregateBuilder
    {
        #region Public Methods and Operators

        /// <summary>
        /// Names are stored in a case-insensitive set, so "Pos" and "POS" count as one removal.
        /// Repeated calls have no further effect.
        /// </summary>
        public IAggregateBuilder RemoveComponent(string name)
        {
            if (!this.componentsToRemove.Contains(name))
            {
                this.componentsToRemove.Add(name);
            }

            return this;
        }

        /// <summary>
        /// Each typed overload wraps its value in the matching constant node and delegates to the
        /// IKrlConstant overload. The string overload produces a string constant; enum literals
        /// need WithEnumComponent.
        /// </summary>
        public IAggregateBuilder WithComponent(string name, int value)
        {
            return this.WithComponent(name, new ConstantInteger(value));
        }

        public IAggregateBuilder WithComponent(string name, bool value)
        {
            return this.WithComponent(name, new ConstantBool(value));
        }

        public IAggregateBuilder WithComponent(string name, char value)
        {
            return this.WithComponent(name, new ConstantChar(value));
        }

        public IAggregateBuilder WithComponent(string name, double value)
        {
            return this.WithComponent(name, new ConstantReal(value));
        }

        public IAggregateBuilder WithComponent(string name, string value)
        {
            return this.WithComponent(name, new ConstantString(value));
        }

        public IAggregateBuilder WithEnumComponent(string name, string value)
        {
            return this.WithComponent(name, new ConstantEnum(value));
        }

        /// <summary>
        /// The component is queued without any duplicate check, so the same name given twice is
        /// queued twice.
        /// </summary>
        public IAggregateBuilder WithComponent(
            string name,
            [NotNull] IKrlConstant constant)
        {
            if (constant == null)
            {
                throw new System.ArgumentNullException(nameof(constant));
            }

            this.components.Add(new AggregateComponent(name, constant));
            return this;
        }

        /// <summary>
        /// The text is parsed by Statements.FromString into an aggregate node, and that node
        /// becomes the template, as in FromTemplate.
        /// </summary>
        public IAggregateBuilder FromString([NotNull] string aggregate)
        {
            if (aggregate == null)
            {
                throw new System.ArgumentNullException(nameof(aggregate));
            }

            var template = Statements.FromString<IKrlAggregate>(aggregate);
            return this.FromTemplate(template);
        }

        public IAggregateBuilder FromTemplate([NotNull] IKrlAggregate template)
        {
            if (template == null)
            {
                throw new System.ArgumentNullException(nameof(template));
            }

            this.SetTemplate(template);
            return this;
        }

        /// <summary>
        /// Starting with a component implies an empty template, so Empty runs before the component
        /// is queued.
        /// </summary>
        IAggregateBuilder IUninitializedAggregateBuilder.WithComponent(string identifier, IKrlConstant constant)
        {
            return this.Empty().WithComponent(identifier, constant);
        }

        public IAggregateBuilder Empty()
        {
            this.CreateTemplate();
            return this;
        }

        /// <summary>
        /// Removals run before the queued additions are attached. They therefore only see
        /// components that the created object already had, never ones added through this builder.
        /// </summary>
        public override IKrlAggregate Configure(Aggregate template)
        {
            foreach (var name in this.componentsToRemove)
            {
                var component = template.GetComponent(name);
                if (component != null)
                {
                    template.Components.Remove(component);
                }
            }

            foreach (var component in this.components)
            {
                template.AddComponent(component);
                // The back-reference is reassigned on every Build. A component instance shared by
                // several built aggregates ends up pointing at the last one.
                component.Aggregate = template;
            }

            return template;
        }

        #endregion

        #region Fields

        private readonly List<AggregateComponent> components = new List<AggregateComponent>();

        private readonly HashSet<string> componentsToRemove = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        #endregion
    }
}
