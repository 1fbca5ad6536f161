using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     Represents a class that can build a <see cref="ISharedAction" /> from a given list of conditions.
    /// </summary>
    internal class SharedActionBuilder : ISharedActionBuilder
    {
        private string identifier;

        /// <summary>
        ///     Sets the name of the shared action.
        /// </summary>
        public ISharedActionBuilder WithName(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            return this;
        }

        /// <summary>
        ///     Sets the icon of the shared action.
        /// </summary>
        public ISharedActionBuilder WithIcon(string iconName)
        {
            Icon = iconName ?? throw new ArgumentNullException(nameof(iconName));
            return this;
        }

        /// <summary>
        ///     Sets the action execution body.
        /// </summary>
        public ISharedActionBuilder WithAction(Action<IActionContext> action)
        {
            Action = action ?? throw new ArgumentNullException(nameof(action));
            return this;
        }

        /// <summary>
        ///     Builds a new <see cref="ISharedAction" />.
        /// </summary>
        public ISharedAction Build()
        {
            // Build does not check Name or Action; if either was never set, the SharedAction
            // constructor throws ArgumentNullException.
            return new SharedAction(Identifier, Name, Action, Icon);
        }

        /// <summary>
        ///     Sets the identifier of the shared action to the given identifier.
        /// </summary>
        public ISharedActionBuilder WithIdentifier(string id)
        {
            Identifier = id ?? throw new ArgumentNullException(nameof(id));
            return this;
        }

        /// <summary>
        ///     Gets or sets the execution body.
        /// </summary>
        public Action<IActionContext> Action { get; set; }

        /// <summary>
        ///     Gets or sets the unique identifier. If none is set, a new one is generated.
        /// </summary>
        public string Identifier
        {
            // When no identifier is set, each read yields a new Guid, so two reads differ and each
            // Build gets its own identifier.
            get => identifier ?? Guid.NewGuid().ToString();
            set => identifier = value;
        }

        /// <summary>
        ///     Gets or sets the name of the shared action.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the icon of the shared action.
        /// </summary>
        private string Icon { get; set; }
    }
}
