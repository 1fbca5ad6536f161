/*
 * Builds an action-type command parameter through a fluent chain. On construction it switches
 * persistence off and attaches an action-description attribute, and later calls fill in the
 * callback and the display, category, group and unique-name settings. Each wrapper forwards to
 * FluentCommandParameter and returns this typed object, so a chain keeps the action-specific
 * methods until Done returns the builder.
 */
using System;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    public class FluentActionCommandParameter : FluentCommandParameter
    {
        /// <summary>
        /// The attribute instance added in the constructor; WithAction edits it in place.
        /// </summary>
        private readonly ActionDescriptionAttribute actionDescriptionAttribute;

        public FluentActionCommandParameter(
            [NotNull] CommandParameter parameter,
            [NotNull] IParameterBuilder builder)
            : base(parameter, builder)
        {
            // The base IsPersistent throws InvalidOperationException unless the passed parameter
            // already carries an IPersistent attribute, so an action parameter must be created
            // with one and always starts out not persistent.
            this.IsPersistent(false);

            // The attribute is added to the parameter once, here. Each later WithAction call
            // overwrites its Callback rather than adding another attribute, so the last callback
            // set wins.
            this.actionDescriptionAttribute = new ActionDescriptionAttribute();
            this.Parameter.AddAttribute(this.actionDescriptionAttribute);
        }

        public FluentActionCommandParameter WithAction(Action<ICommandParameter> callback)
        {
            this.actionDescriptionAttribute.Callback = callback;
            return this;
        }

        public new FluentActionCommandParameter WithCategory(string categoryName)
        {
            base.WithCategory(categoryName);
            return this;
        }

        public new FluentActionCommandParameter WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }

        public new FluentActionCommandParameter WithDisplayName(IDisplayNameResolver displayNameResolver)
        {
            base.WithDisplayName(displayNameResolver);
            return this;
        }

        public new FluentActionCommandParameter WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        public new FluentActionCommandParameter WithGroup(string groupName, ISharedAction action)
        {
            base.WithGroup(groupName, action);
            return this;
        }

        public new FluentActionCommandParameter WithUniqueNameBehaviour(
            IVariableCommandParameter referencedParameter,
            string namePattern)
        {
            base.WithUniqueNameBehaviour(referencedParameter, namePattern);
            return this;
        }
    }
}
