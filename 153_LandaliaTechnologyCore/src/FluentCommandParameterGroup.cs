/*
 * Configures a parameter that groups a container of type T, which must implement
 * IParameterContainer and have a parameterless constructor. It forwards category, display name,
 * group, KRL name and visibility settings to FluentCommandParameter and returns this typed object.
 * It adds two settings of its own: a display mode and a typed value.
 */
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    public class FluentCommandParameterGroup<T> : FluentCommandParameter
        where T : IParameterContainer, new()
    {
        public FluentCommandParameterGroup(CommandParameterGroup parameter, IParameterBuilder builder)
            : base(parameter, builder)
        {
        }

        public new FluentCommandParameterGroup<T> WithCategory(string categoryName)
        {
            base.WithCategory(categoryName);
            return this;
        }

        public FluentCommandParameterGroup<T> WithDisplayMode(DisplayModes mode)
        {
            // Adds a new GroupDisplayBehaviour on each call rather than editing an existing one.
            this.Parameter.AddAttribute(new GroupDisplayBehaviour(mode));
            return this;
        }

        public new FluentCommandParameterGroup<T> WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }

        public new FluentCommandParameterGroup<T> WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        public new FluentCommandParameterGroup<T> WithGroup(
            string groupName,
            ISharedAction action)
        {
            base.WithGroup(groupName, action);
            return this;
        }

        public new FluentCommandParameterGroup<T> WithKrlParameterName(
            string parameterName,
            int order)
        {
            base.WithKrlParameterName(parameterName, order);
            return this;
        }

        public FluentCommandParameterGroup<T> WithValue(T value)
        {
            // Typed as T, so only a container of the group's type can be stored; the base keeps it
            // in Parameter.Value.
            base.WithValue(value);
            return this;
        }

        public new FluentCommandParameterGroup<T> WithVisibility(bool value)
        {
            // Throws through the base when the group has no IVisibility attribute.
            base.WithVisibility(value);
            return this;
        }
    }
}
