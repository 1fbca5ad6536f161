using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     Represents an ISharedAction type.
    /// </summary>
    public class SharedAction : ISharedAction
    {
        /// <summary>
        ///     Initializes a new instance of the SharedAction class with default setting.
        /// </summary>
        internal SharedAction(string name, Action<IActionContext> action)
            : this(Guid.NewGuid().ToString(), name, action, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the SharedAction class.
        /// </summary>
        internal SharedAction(string identifier, string name, Action<IActionContext> action, string icon)
        {
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            // The constructor rejects null, but the public setter does not, so Action can later be
            // set to null.
            Action = action ?? throw new ArgumentNullException(nameof(action));
            Icon = icon;
        }

        /// <summary>
        ///     Gets or sets the action to invoke when the command gets executed.
        ///     You can use this property to exchange the execution code within the client.
        /// </summary>
        public Action<IActionContext> Action { get; set; }

        /// <summary>
        ///     The icon of this shared action.
        /// </summary>
        public string Icon { get; }

        /// <summary>
        ///     Gets the unique identifier of this shared action.
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        ///     Gets the name of this shared action.
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///     Gets a new instance of <see cref="ISharedActionBuilder" /> and adds the given action.
        /// </summary>
        public static ISharedActionBuilder WithAction(Action<IActionContext> action)
        {
            return new SharedActionBuilder().WithAction(action);
        }

        /// <summary>
        ///     Gets a new instance of <see cref="ISharedActionBuilder" /> and sets the given name.
        /// </summary>
        public static ISharedActionBuilder WithName(string name)
        {
            return new SharedActionBuilder().WithName(name);
        }
    }
}
