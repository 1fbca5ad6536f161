using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A parameter list is a container for multiple parameters of the same type. It is displayed in the 
    /// user interface as a list item where a user can add an remove a configurable amount of parameters
    /// from the list.
    /// To decouple the parameter list from an actual implementation of the user interface, the parameter
    /// list provides read only access through the <see cref="ICommandParameterList"/>.
    /// </summary>
    /// <typeparam name="T">Generic type of the elements inside this list.</typeparam>
    public class ParameterList<T> : ParameterContainer, ICollection<T>, ICommandParameterList
    {
        /// <summary>
        /// Only parameters carrying a ListElement attribute that points at this list are kept here,
        /// in the order they were added; Count, GetElementAt and IndexOf all rely on that order.
        /// </summary>
        private readonly List<ICommandParameter> elements = new List<ICommandParameter>();

        #region Construction

        /// <summary>
        /// Initializes a new instance of a parameter list.
        /// </summary>
        public ParameterList()
            : base(new Dictionary<string, ICommandParameter>(StringComparer.InvariantCultureIgnoreCase), true)
        {
            // The defaults are evaluated here, so the element-type checks run once per list;
            // callers may append further configurators to this list afterwards.
            ElementConfigurations = new List<Action<ICommandParameter, ElementConfiguration<T>>>(CreateDefaultConfiguration());
        }

        /// <summary>
        /// Order matters: the validation context is set first, then the group display behaviour,
        /// then the default value, because configurators run in the order they are yielded.
        /// </summary>
        private IEnumerable<Action<ICommandParameter, ElementConfiguration<T>>> CreateDefaultConfiguration()
        {
            yield return SetValidationContext;

            if (typeof(IParameterContainer).IsAssignableFrom(ElementType))
            {
                yield return (p, i) => p.AddAttribute(new GroupDisplayBehaviour(DisplayModes.AlwaysEnabled));

                // Instances are only created when T has a public parameterless constructor, so
                // Activator.CreateInstance cannot throw for lack of one.
                if (CanCreateElements())
                {
                    yield return (p, i) =>
                    {
                        // Only fills an empty slot, so a value passed to Add is never replaced.
                        if (p.Value == null)
                        {
                            p.Value = Activator.CreateInstance<T>();
                        }
                    };
                }
            }
        }

        private void SetValidationContext(ICommandParameter parameter, ElementConfiguration<T> arg2)
        {
            if (parameter is IRequiresValidationContext vc)
            {
                vc.ValidationContext = this;
            }
        }

        /// <summary>
        /// GetConstructors returns public constructors only, so a private default constructor
        /// counts as "cannot create".
        /// </summary>
        private bool CanCreateElements()
        {
            return ElementType.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 0) != null;
        }

        #endregion

        #region ICollection<T>

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="item">The item to add to the list.</param>
        public void Add(T item)
        {
            Add(ComputeElementIdentifier(), item);
        }

        private void Add(string identifier, T item)
        {
            // A full list drops the item silently instead of throwing, so Add can succeed without
            // adding anything.
            if (Count >= Maximum)
            {
                return;
            }

            var itemParameter = CreateParameter(item, identifier);
            // The index is read before AddParameter runs, so it is the position the new item will
            // take; for a list holding 2 items the display name becomes "Item 3".
            var configuration = new ElementConfiguration<T>(this, itemParameter);
            itemParameter.SetDisplayName($"Item {configuration.Index + 1}");
            // The value is set before the configurators run, so the default-instance configurator
            // sees it and does not overwrite a non-null item.
            itemParameter.Value = item;
            itemParameter.AddAttribute(new ListElement<T>(this));

            InvokeElementConfiguration(configuration);

            // Added last, so ParameterAddedOverride sees the ListElement attribute and puts the
            // parameter into the elements list only once it is fully configured.
            AddParameter(itemParameter);
        }

        private static ICommandParameter CreateParameter(T item, string identifier)
        {
            // The runtime type of item decides whether a group is built; a null item always
            // produces a plain CommandParameter, even when T is a container type.
            if (item is IParameterContainer)
            {
                return new CommandParameterGroup(identifier, typeof(T));
            }

            return new CommandParameter(identifier, typeof(T));
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public void Clear()
        {
            // ToArray takes a snapshot, because each removal changes the elements list through
            // ParameterRemovedOverride while it is being enumerated.
            foreach (var element in GetElementParameters().ToArray())
            {
                RemoveParameter(element);
            }
        }

        /// <summary>
        /// Determines whether an item is contained in this list.
        /// </summary>
        /// <param name="item">The item to find.</param>
        /// <returns>True if the item is contained in the list otherwise false.</returns>
        public bool Contains(T item)
        {
            return GetElements().Any(x => Equals(x, item));
        }

        /// <summary>
        /// Copies elements to the provided array.
        /// </summary>
        /// <param name="array">The destination item.</param>
        /// <param name="arrayIndex">The first index at which the list elements are copied into the array.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            GetElements().ToArray().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes an item from the list.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>True if an item has been removed otherwise false.</returns>
        public bool Remove(T item)
        {
            // Returns right after the first match, so the enumeration is not continued after
            // RemoveItem has changed the underlying list; only the first equal item is removed.
            foreach (var element in GetElementParameters())
            {
                if (Equals(element.Value, item))
                {
                    RemoveItem(element);

                    return true;
                }
            }

            return false;
        }

        #endregion

        #region IParameterList

        IEnumerable<object> IParameterList.GetElements()
        {
            // Unlike GetElements, values are not cast to T here.
            return elements.Select(x => x.Value);
        }

        /// <summary>
        /// Gets the CLR type of the elements in this list.
        /// </summary>
        public Type ElementType => typeof(T);

        /// <summary>
        /// Gets the count of elements in this list.
        /// </summary>
        public int Count => GetElementParameters().Count();

        /// <summary>
        /// Gets an element as object at a specified index.
        /// </summary>
        /// <param name="index">The index of an element.</param>
        /// <returns>The element at the specified index.</returns>
        public object GetElementAt(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
            return elements.ElementAt(index).Value;
        }

        /// <summary>
        /// Adds the specified element to this list.
        /// </summary>
        /// <param name="element">The element to add. This must not be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="element"/> is
        /// <c>null</c>.</exception>
        public void AddElement(object element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // An element of the wrong type throws InvalidCastException here.
            Add((T) element);
        }

        #endregion

        /// <summary>
        /// Gets the maximum count/size of this list. If a list item contains <b>n ≥ Maximum</b> elements, adding a new element
        /// is not allowed. This value can be changed by a code generator
        /// </summary>
        public int Maximum { get; set; } = int.MaxValue;

        #region ICollection

        /// <summary>
        /// Gets whether this list is read only.
        /// </summary>
        public bool IsReadOnly => false;

        #endregion

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator()
        {
            return GetElements().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc />
        public override bool CanAddParameter()
        {
            // Both this list's Maximum and the base container rule must allow the addition.
            return Count < Maximum && base.CanAddParameter();
        }

        internal IList<Action<ICommandParameter, ElementConfiguration<T>>> ElementConfigurations { get; set; }

        /// <summary>
        /// Gets the index of the specified parameter inside this list. Relocating a parameter inside the underlying
        /// <see cref="ParameterContainer"/> is not possible right now.
        /// </summary>
        /// <param name="parameter">The parameter which index to get.</param>
        /// <returns>The index of the parameter if its inside this list otherwise -1.</returns>
        /// <exception cref="ArgumentNullException">Is thrown if parameter is <c>null</c>.</exception>
        public int IndexOf(ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return this.elements.IndexOf(parameter);
        }

        /// <summary>
        /// Removes the specified item from this list.
        /// </summary>
        /// <param name="parameter">The item to remove.</param>
        public void RemoveItem(ICommandParameter parameter)
        {
            if (parameter == null)
            {
                return;
            }

            RemoveParameter(parameter);
        }

        /// <summary>
        /// Removes the last item from this list.
        /// </summary>
        public void RemoveLast()
        {
            // On an empty list LastOrDefault yields null, which RemoveItem ignores.
            RemoveItem(this.elements.LastOrDefault());
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Join(", ", GetElements());
        }

        internal IEnumerable<ICommandParameter> GetElementParameters()
        {
            return this.elements.Where(IsListElement);
        }

        internal IEnumerable<T> GetElements()
        {
            // The cast throws if a stored value is not a T; a null value is fine for reference
            // types and throws for value types.
            return this.elements.Select(p => (T)p.Value);
        }

        /// <inheritdoc />
        protected override void ParameterAddedOverride(object sender, ParameterEventArgs e)
        {
            if (IsListElement(e.Parameter))
            {
                this.elements.Add(e.Parameter);
            }

            base.ParameterAddedOverride(sender, e);
        }

        /// <inheritdoc />
        protected override void ParameterRemovedOverride(object sender, ParameterEventArgs e)
        {
            // The attribute is checked without comparing its list, unlike IsListElement; the
            // linked remove command is removed along with its element.
            if (e.Parameter.TryGetAttribute(out ListElement<T> element))
            {
                if (element.RemoveCommand != null)
                {
                    RemoveParameter(element.RemoveCommand);
                }

                this.elements.Remove(e.Parameter);
            }

            base.ParameterRemovedOverride(sender, e);
        }

        /// <summary>
        /// Computes the identifier for a list element. The default implementation returns a random and short GUID string. This string is
        /// guaranteed to be unique for the list item in which this method is called.
        /// </summary>
        /// <returns>An universally unique name for the new element.</returns>
        protected virtual string ComputeElementIdentifier()
        {
            string id;

            do
            {
                // Eight hex characters from a new GUID; the loop repeats until the name is unused
                // in this container, so a collision only costs another try.
                id = Guid.NewGuid().ToString().Substring(0, 8);
            } while (ContainsParameter(id));

            return id;
        }

        private void InvokeElementConfiguration(ElementConfiguration<T> configuration)
        {
            foreach (var configurator in ElementConfigurations)
            {
                configurator(configuration.Parameter, configuration);
            }
        }

        private bool IsListElement(ICommandParameter parameter)
        {
            // Reference comparison by default, so an element that belongs to another list of the
            // same T is not counted.
            return parameter.TryGetAttribute(out ListElement<T> akt) && Equals(akt.List, this);
        }

        /// <summary>
        /// Determines whether the specified parameter name can be created in this list. Returns <b>true</b> if
        /// <see cref="ParameterList{T}.CanAddParameter"/> and parameter name is not used.
        /// </summary>
        /// <param name="parameterName">The parameter name which to test.</param>
        public bool CanCreateParameter(string parameterName)
        {
            return CanAddParameter() && !ContainsParameter(parameterName);
        }

        /// <summary>
        /// Creates the parameter with the specified name. All <b>default</b> behaviors for list elements are properly set.
        /// </summary>
        /// <param name="parameterName">The name of the parameter to create.</param>
        /// <returns>Returns the newly created parameter.</returns>
        public ICommandParameter CreateParameter(string parameterName)
        {
            // Needs a public parameterless constructor on T (or T a value type), otherwise this
            // throws.
            var item = Activator.CreateInstance<T>();

            // When the list is full, Add does nothing and GetParameter then finds no parameter
            // under this name.
            Add(parameterName, item);

            return GetParameter(parameterName);
        }

        /// <summary>
        /// Deletes the parameter with the specified name.
        /// </summary>
        /// <param name="parameterName">The name of the parameter to delete.</param>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="parameterName"/> is <c>null</c>.</exception>
        public void DeleteParameter(string parameterName)
        {
            var param = GetParameter(parameterName);

            if (param != null)
            {
                RemoveItem(param);
            }
        }
    }
}
