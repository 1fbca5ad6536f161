using System;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Configures responsibilities for a <see cref="ParameterList{T}"/>.
    /// </summary>
    public class ElementConfiguration<T>
    {
        /// <summary>
        /// Initializes a new ElementConfiguration.
        /// </summary>
        /// <param name="parameterList">The parameter list.</param>
        /// <param name="commandParameter">The command parameter, used for addressing in the UI.</param>
        /// <exception cref="ArgumentNullException">If the parameterList or commandParameter is null.</exception>
        public ElementConfiguration(ParameterList<T> parameterList, ICommandParameter commandParameter)
        {
            // Both arguments are checked before anything else, so the Count read below never sees
            // a null list.
            List = parameterList ?? throw new ArgumentNullException(nameof(parameterList));
            Parameter = commandParameter ?? throw new ArgumentNullException(nameof(commandParameter));
            // The default index is the list count at construction time, which places the item at
            // the end. For example, a list with 3 items gives index 3.
            Index = parameterList.Count;
        }

        /// <summary>
        /// Gets or sets the default index of the item.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets the list where the items are configured in.
        /// </summary>
        public ParameterList<T> List { get; }

        /// <summary>
        /// Gets the command element parameter.
        /// </summary>
        public ICommandParameter Parameter { get; }

        /// <summary>
        /// Creates and adds the remove command to the list for each <see cref="ListElement{T}"/> it manages.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        public ElementConfiguration<T> AddRemoveCommand(string displayName)
        {
            return AddRemoveCommand(new DisplayNameResolver(displayName));
        }

        /// <summary>
        /// Creates and adds the remove command to the list for each <see cref="ListElement{T}"/> it manages.
        /// </summary>
        /// <param name="displayNameResolver">Provides the display name.</param>
        public ElementConfiguration<T> AddRemoveCommand(IDisplayNameResolver displayNameResolver)
        {
            // The action name is derived from the element parameter name. For example, an element
            // "Item2" gets "Remove_Item2".
            var remove = ParameterBuilder.CreateNew()
                .CreateActionParameter("Remove_" + Parameter.Name)
                .WithDisplayName(displayNameResolver)
                .WithAction(RemoveItem)
                .Parameter;

            // The remove command is attached to the element's ListElement attribute only when that
            // attribute is present. The command is added to the list in either case.
            if (Parameter.TryGetAttribute(out ListElement<T> elementAttribute))
            {
                elementAttribute.RemoveCommand = remove;
            }

            List.AddParameter(remove);

            return this;
        }

        /// <summary>
        /// The item is removed first, then the remove action parameter itself, so no remove command
        /// is left pointing at a missing item.
        /// </summary>
        private void RemoveItem(ICommandParameter actionParameter)
        {
            List.RemoveItem(Parameter);
            List.RemoveParameter(actionParameter);
        }
    }
}
