namespace BelneVel.Krl2.DataModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Annotations;
    using Contracts;
    using ObjectModel;

    /// <summary>
    /// Represents a KRL type.
    /// </summary>
    public class KrlTypedStruct : IKrlStruct, ICloneable
    {
        #region Fields

        /// <summary>
        /// Created lazily from reflection on the first access through Components.
        /// </summary>
        private IDictionary<string, ComponentDescriptor> components;

        #endregion

        #region Events

        /// <summary>
        /// Raised when a component of the <see cref="KrlTypedStruct"/> was changed.
        /// </summary>
        public event EventHandler<StructComponentChangedEventArgs> ComponentChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the value of a struct component.
        /// </summary>
        /// <param name="name">The name or property name of the struct component.</param>
        /// <returns>The value of the component with the specified name.</returns>
        public object this[string name]
        {
            // An uninitialized component reads as null here. An unknown name still throws
            // ComponentNotDefinedException.
            get { return GetValueInternal(name, () => null); }

            set { SetValueInternal(name, value); }
        }

        #endregion

        #region Explicit Interface Methods

        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            foreach (var component in Components)
            {
                // Values are read with a null default, so uninitialized components enumerate as
                // null instead of throwing.
                yield return new KeyValuePair<string, object>(component.Key, component.Value.GetValue(this, () => null));
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="IEnumerator" /> object that can be used to iterate through the collection.</returns>
        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<string, object>>)this).GetEnumerator();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Determines whether a component of the struct was initialized to a non-default value.
        /// </summary>
        /// <param name="componentName">The component name.</param>
        /// <returns><c>true</c> if the component does not have its default value, <c>false</c> if it does have its default value.</returns>
        public bool IsComponentInitialized(string componentName)
        {
            // Accepts either the component name or the property name. An unknown name throws
            // instead of returning false.
            var component = GetComponentDescriptor(componentName, true);

            if (component != null)
            {
                return component.GetValue(this, () => null) != null;
            }

            throw new ArgumentException($"A component with name {componentName} is not defined.", nameof(componentName));
        }

        /// <summary>
        /// Determines whether a struct component with the specified name is defined by the struct.
        /// </summary>
        /// <param name="componentName">The name of the component.</param>
        /// <returns><c>true</c> if the component is defined, otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="componentName"/> is white space or an empty string.</exception>
        public bool DefinesComponent(string componentName)
        {
            if (componentName == null)
            {
                throw new ArgumentNullException(nameof(componentName));
            }

            if (string.IsNullOrWhiteSpace(componentName))
            {
                throw new ArgumentException("Component name must not be empty.", nameof(componentName));
            }

            // Only the component names are matched here, case-insensitively. Property names are
            // not matched, unlike the indexer.
            return Components.ContainsKey(componentName);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Requires a public parameterless constructor on the concrete type. Component values
            // are copied by reference, so nested structs are shared with the clone.
            var clone = (KrlTypedStruct)Activator.CreateInstance(GetType());

            foreach (var component in Components.Values)
            {
                component.SetValue(clone, component.GetValue(this, () => null));
            }

            return clone;
        }

        /// <summary>
        /// Gets the value of a component with the specified name of this struct. 
        /// </summary>
        /// <typeparam name="T">The type to which to cast the value.</typeparam>
        /// <param name="componentName">The name of the component whose value to retrieve.</param> 
        public T GetValue<T>(string componentName)
        {
            // With no default supplied, reading an uninitialized component throws
            // ComponentNotInitializedException.
            return GetValue<T>(componentName, () => { throw new ComponentNotInitializedException(componentName); });
        }

        /// <summary>
        /// Gets the value of a component with the specified name of this struct. 
        /// </summary>
        /// <typeparam name="T">The type to which to cast the value.</typeparam>
        /// <param name="componentName">The name of the component whose value to retrieve.</param>
        /// <param name="defaultValue">A function that invokes the constructor of a default value of type <typeparamref name="T"/>.</param>
        public T GetValue<T>(string componentName, Func<T> defaultValue)
        {
            return (T)GetValueInternal(componentName, () => defaultValue());
        }

        /// <summary>
        /// Determines whether a component was defined and was initialized.
        /// </summary>
        /// <param name="componentName">The component name.</param>
        /// <returns><c>true</c> if the defined component was initialized.</returns>
        public bool HasInitializedComponent(string componentName)
        {
            // DefinesComponent runs first so that IsComponentInitialized, which throws for unknown
            // names, is reached only for defined components.
            return DefinesComponent(componentName) && IsComponentInitialized(componentName);
        }

        /// <summary>
        /// Initializes the current KRL struct instance with another.
        /// </summary>
        /// <param name="otherStruct">The KRL struct from which to initialize.</param>
        public void InitializeFrom([NotNull] IKrlStruct otherStruct)
        {
            if (otherStruct == null)
            {
                throw new ArgumentNullException(nameof(otherStruct));
            }

            // Resetting here is repeated by the aggregate overload, which resets again before
            // assigning.
            ResetComponents();

            // Copies via the textual aggregate form, so the other struct is parsed back. Its
            // component names must therefore exist in this struct.
            InitializeFrom(otherStruct.ToString());
        }

        /// <summary>
        /// Initializes the current KRL struct instance with an aggregate.
        /// </summary>
        /// <param name="aggregate">The KRL aggregate.</param>
        public void InitializeFrom([NotNull] IKrlAggregate aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            // All components are cleared first, so any component missing from the aggregate ends
            // up null, not left at its previous value.
            ResetComponents();

            foreach (var aggregateComponent in aggregate.Components)
            {
                // Only exact component names match here. Property names are rejected and cause the
                // exception below.
                var component = GetComponentDescriptor(aggregateComponent.Name, false);

                if (component == null)
                {
                    throw new InvalidOperationException($"The struct {GetType().Name} does not define a component with name {aggregateComponent.Name}");
                }

                var value = aggregateComponent.Constant.GetValue();

                if (component.Type.IsEnum)
                {
                    // Enum values arrive as text and are parsed case-insensitively. An unknown
                    // member makes Enum.Parse throw.
                    component.SetValue(this, Enum.Parse(component.Type, (string)value, true));
                }
                else if (aggregateComponent.Constant is ConstantAggregate aggregateValue)
                {
                    InitializeAggregateComponent(component, aggregateValue);
                }
                else if (component.Type == typeof(string))
                {
                    InitializeStringComponent(aggregateComponent, value);
                }
                else
                {
                    // Other values are assigned as returned by the constant, with no conversion to
                    // the component type.
                    this[aggregateComponent.Name] = value;
                }
            }
        }

        /// <summary>
        /// Gets a dictionary of struct component descriptors by component name.
        /// </summary>
        // ReSharper disable once MemberCanBeProtected.Global
        protected IDictionary<string, ComponentDescriptor> Components => components ?? (components = InitializeComponents());

        /// <summary>
        /// Initializes the current KRL struct instance with another.
        /// </summary>
        /// <param name="aggregate">The KRL struct from which to initialize.</param>
        public void InitializeFrom(string aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            // Parsing goes through the KRL grammar. Text that is not an aggregate fails there, not
            // here.
            InitializeFrom(Statements.FromString<IKrlAggregate>(aggregate));
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return "{ " + string.Join(", ", GetOrderedComponents().Select(x => ComponentToString(x, false))) + " }";

            IEnumerable<ComponentDescriptor> GetOrderedComponents()
            {
                // Components are written in their declared Order, and null, meaning uninitialized,
                // components are omitted. The aggregate therefore holds only the values that were
                // set.
                return Components.Values.OrderBy(c => c.Order).Where(p => p.GetValue(this, () => null) != null);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public string ToString(string format)
        {
            if (string.IsNullOrWhiteSpace(format))
            {
                return ToString();
            }

            // Components named or numbered in the format come first in the order given, and the
            // remaining set components follow by Order.
            return "{ " + string.Join(", ", GetOrderedComponents(format).Select(x => ComponentToString(x, false))) + " }";
        }

        /// <summary>
        /// Gets this instance formatted as a KRL 2.3 aggregate.
        /// </summary>
        /// <param name="includeTypeName">If set to <c>true</c>, the type name is included in the string representation.</param>
        /// <returns>This instance formatted as a KRL 2.3 aggregate.</returns>
        public string Format(bool includeTypeName)
        {
            if (includeTypeName)
            {
                var krlStructName = KrlType.ComputeKrlTypeName(GetType(), this);

                // With a type name the output has the form "{NAME: A 1, B 2 }".
                return "{" + krlStructName + ": " + string.Join(", ", GetOrderedComponents().Select(x => ComponentToString(x, true))) + " }";
            }

            return "{ " + string.Join(", ", GetOrderedComponents().Select(x => ComponentToString(x, false))) + " }";

            IEnumerable<ComponentDescriptor> GetOrderedComponents()
            {
                    return Components.Values.OrderBy(c => c.Order).Where(p => p.GetValue(this, () => null) != null);
                }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the struct component descriptor for a component with the specified name.
        /// </summary>
        /// <param name="componentName">The name of the component whose property descriptor to find.</param>
        /// <param name="allowPropertyName">
        /// A value indicating whether a property name is allowed to be used to find the corresponding struct component.
        /// </param>
        /// <returns>
        /// A <see cref="ComponentDescriptor"/> for the component with the specified component name or 
        /// property name, if such exists, otherwise <c>null</c>.
        /// </returns>
        protected ComponentDescriptor GetComponentDescriptor(string componentName, bool allowPropertyName)
        {
            if (Components.TryGetValue(componentName, out var value))
            {
                return value;
            }

            if (!allowPropertyName)
            {
                return null;
            }

            return Components.Values.FirstOrDefault(cd => cd.PropertyName == componentName);
        }

        /// <summary>
        /// Changes the component with the specified name to the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the changed component.</typeparam>
        /// <param name="component">The component.</param>
        /// <param name="value">The component value.</param>
        /// <param name="componentName">Name of the component.</param>
        /// <remarks>
        /// This method allows implementers of <see cref="IKrlStruct"/> to only trigger the <see cref="ComponentChanged"/> events 
        /// if a component was different from its value before the change.
        /// </remarks>
        protected virtual void ChangeComponent<T>(ref T component, T value, [CallerMemberName] string componentName = null)
        {
            // Equal values return early, so no event fires and no handler is rewired.
            if (Equals(component, value))
            {
                return;
            }

            var oldValue = component;
            var oldNotificationComponent = oldValue as INotifyComponentChanged;

            if (oldNotificationComponent != null)
            {
                // The handler is moved from the old nested value to the new one, so changes inside
                // the nested struct surface as a change of this component.
                oldNotificationComponent.ComponentChanged -= InnerComponentChanged;
            }

            component = value;

            var newNotificationComponent = component as INotifyComponentChanged;

            if (newNotificationComponent != null)
            {
                newNotificationComponent.ComponentChanged += InnerComponentChanged;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            RaiseComponentChanged(oldValue, component, componentName);

            void InnerComponentChanged(object sender, StructComponentChangedEventArgs e)
            {
                // The nested sender is cloned and the old component value is written back, so the
                // event carries a snapshot of the struct before the change. A non-cloneable sender
                // yields a null old value.
                var oldStruct = (IKrlStruct)(sender as ICloneable)?.Clone();

                if (oldStruct != null)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    oldStruct[e.ComponentName] = e.OldValue;
                }

                // ReSharper disable once ExplicitCallerInfoArgument
                RaiseComponentChanged(oldStruct, sender, componentName);
            }
        }

        /// <summary>
        /// Raises the ComponentChanged event.
        /// </summary>
        /// <param name="oldValue">The old value of the changed component.</param>
        /// <param name="newValue">The new value of the changed component.</param>
        /// <param name="componentName">Name of the component.</param>
        protected virtual void RaiseComponentChanged(object oldValue, object newValue, [CallerMemberName] string componentName = null)
        {
            var handler = ComponentChanged;

            if (handler == null)
            {
                return;
            }

            // The caller member name is looked up with the property name allowed, since
            // ChangeComponent is usually called from the property setter.
            var property = GetComponentDescriptor(componentName, true);

            if (property == null)
            {
                return;
            }

            var e = new StructComponentChangedEventArgs(property.ComponentName, property.PropertyName, property.Type, oldValue, newValue);

            handler(this, e);
        }

        private string ComponentToString(ComponentDescriptor component, bool includeTypeName)
        {
            var value = component.GetValue(this);
            var isString = value is string;

            // String values are written with "[]" after the name, matching the CHAR[] form.
            return component.ComponentName + (isString ? "[]" : string.Empty) + " " + KrlTypeFormatter.ToFormattedString(value, includeTypeName);
        }

        /// <summary>
        /// A numeric specifier is taken as an Order value directly. Otherwise it is looked up as a
        /// component or property name.
        /// </summary>
        private int? GetOrder(string specifier)
        {
            if (int.TryParse(specifier, out var order))
            {
                return order;
            }

            return GetComponentDescriptor(specifier, true)?.Order;
        }

        private IEnumerable<ComponentDescriptor> GetOrderedComponents([NotNull] string format)
        {
            if (format == null)
            {
                throw new ArgumentNullException(nameof(format));
            }

            // Keyed by Order, so two set components with the same Order make ToDictionary throw.
            var orderedComponents = Components
                                    .Values
                                    .OrderBy(c => c.Order)
                                    .Where(p => p.GetValue(this, () => null) != null)
                                    .ToDictionary(x => x.Order);

            foreach (var specifier in GetOrders(format))
            {
                var order = GetOrder(specifier);

                // ReSharper disable once PossibleInvalidOperationException
                if (order.HasValue && orderedComponents.TryGetValue(order.Value, out var value))
                {
                    // ReSharper disable once PossibleInvalidOperationException
                    orderedComponents.Remove(order.Value);

                    yield return value;
                }
            }

            foreach (var component in orderedComponents.Values)
            {
                yield return component;
            }
        }

        private IEnumerable<string> GetOrders(string format)
        {
            // Specifiers may be separated by spaces, commas or semicolons, so "2,1" and "2 1" give
            // the same order.
            return format.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private object GetValueInternal(string name, Func<object> defaultValue)
        {
            var component = GetComponentDescriptor(name, true);

            if (component == null)
            {
                throw new ComponentNotDefinedException(name);
            }

            return component.GetValue(this, defaultValue);
        }

        /// <summary>
        /// Initializes components that represent aggregates themselves.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="aggregateValue">The aggregate value.</param>
        private void InitializeAggregateComponent(ComponentDescriptor component, ConstantAggregate aggregateValue)
        {
            var value = Activator.CreateInstance(component.Type) as IKrlStruct;

            if (value == null)
            {
                throw new InvalidOperationException($"The specified component type {component.Type} must implement the {nameof(IKrlStruct)} interface.");
            }

            value.InitializeFrom(aggregateValue.Value);
            component.SetValue(this, value);
        }

        private IDictionary<string, ComponentDescriptor> InitializeComponents()
        {
            // Component names are matched case-insensitively. A duplicate attribute name makes Add
            // throw.
            var components = new Dictionary<string, ComponentDescriptor>(StringComparer.OrdinalIgnoreCase);

            foreach (var property in GetType().GetProperties())
            {
                var attribute = property.GetCustomAttributes<KrlComponentAttribute>().FirstOrDefault();

                if (attribute != null)
                {
                    var controller = new ComponentDescriptor(attribute, property);

                    // Only properties that carry a KrlComponentAttribute become components, and
                    // each is keyed by the attribute name, not the property name.
                    components.Add(attribute.Name, controller);
                }
            }

            return components;
        }

        /// <summary>
        /// Initializes components that represent strings.
        /// </summary>
        private void InitializeStringComponent(IKrlAggregateComponent aggregateComponent, object value)
        {
            char charValue;

            if (value is char)
            {
                charValue = (char)value;
                // A single space is read as an empty string, the inverse of how an empty CHAR[]
                // appears in the aggregate text.
                this[aggregateComponent.Name] = charValue == ' ' ? string.Empty : charValue.ToString();

                return;
            }

            var stringValue = value as string;

            if (stringValue != null)
            {
                if ((stringValue.Length == 1) && (stringValue[0] == ' '))
                {
                    stringValue = string.Empty;
                }

                this[aggregateComponent.Name] = stringValue;

                return;
            }

            // A value that is neither char nor string is assigned unchanged.
            this[aggregateComponent.Name] = value;
        }

        private void ResetComponents()
        {
            foreach (var component in Components)
            {
                // Writes null to every component, which reads as uninitialized.
                component.Value.SetValue(this, null);
            }
        }

        private void SetValueInternal(string name, object value)
        {
            // Setting accepts only component names. A property name throws here even though
            // getting by property name works.
            if (!Components.TryGetValue(name, out var cd))
            {
                throw new ComponentNotDefinedException(name);
            }

            cd.SetValue(this, value);
        }

        #endregion
    }
}
