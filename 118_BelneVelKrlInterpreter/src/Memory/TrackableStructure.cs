namespace BelneVel.KrlInterpreter.Memory
{
    using BelneVel.Krl2.Annotations;
    using BelneVel.Krl2.Contracts;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Structure with support to track changes.
    /// </summary>
    [DebuggerDisplay("{DebugInfo}")]
    public class TrackableStructure : ITrackableStructure, IStructure
    {
        /// <summary>
        /// Only a root structure owns a change list; nested structures forward their changes to the
        /// root with a dotted path.
        /// </summary>
        private readonly List<ITrackedStructureChange> changes;
        private readonly IDictionary<string, ComponentValue> components;
        private readonly TrackableStructure parent;
        private readonly string parentComponentName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackableStructure"/> class.
        /// </summary>
        /// <param name="typeInfo">The type information of the structure instance.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="typeInfo"/> is <see langword="null"/>.
        /// </exception>
        public TrackableStructure(IStructureTypeInfo typeInfo)
        {
            this.parent = null;
            this.parentComponentName = null;
            this.changes = new List<ITrackedStructureChange>();

            this.TypeInfo = typeInfo ?? throw new ArgumentNullException(nameof(typeInfo));
            // Component names are matched ignoring case, so "x" and "X" address the same component
            // and declaring both throws on Add.
            this.components = new Dictionary<string, ComponentValue>(5, StringComparer.InvariantCultureIgnoreCase);
            foreach (IKrlStrucMember componentDeclaration in typeInfo.TypeDeclaration.Members)
            {
                foreach (IKrlIdentifier identifierDeclaration in componentDeclaration.Identifiers)
                {
                    this.Add(identifierDeclaration, componentDeclaration.Type);
                }
            }
        }

        /// <summary>
        /// Used only for nested components: the child has no change list of its own and reports to
        /// the parent under the component name given here.
        /// </summary>
        private TrackableStructure(TrackableStructure parent, string parentComponentName, IStructureTypeInfo typeInfo)
        {
            this.parent = parent ?? throw new ArgumentNullException(nameof(parent));
            this.parentComponentName = parentComponentName ?? throw new ArgumentNullException(nameof(parentComponentName));
            this.changes = null;

            this.TypeInfo = typeInfo ?? throw new ArgumentNullException(nameof(typeInfo));
            this.components = new Dictionary<string, ComponentValue>(5, StringComparer.InvariantCultureIgnoreCase);
            foreach (IKrlStrucMember componentDeclaration in this.TypeInfo.TypeDeclaration.Members)
            {
                foreach (IKrlIdentifier identifierDeclaration in componentDeclaration.Identifiers)
                {
                    this.Add(identifierDeclaration, componentDeclaration.Type);
                }
            }
        }

        /// <summary>
        /// Occurs when the value of a structure member has changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Persists changes until the returned <see cref="IDisposable"/> is disposed afterwards.
        /// </summary>
        public IDisposable BeginEdit()
        {
            // The returned object wraps no action, so editing is not bracketed; changes are
            // recorded as they happen regardless.
            return new GenericDisposable(null);
        }

        /// <summary>
        /// Gets or sets the assignment behavior.
        /// </summary>
        public StructureAssignmentBehavior AssignmentBehavior { get; set; }

        /// <summary>
        /// Gets a read-only list of changes in the <see cref="TrackableStructure"/> which were not confirmed
        /// by calling <see cref="ResetChanges"/>.
        /// </summary>
        public IReadOnlyList<ITrackedStructureChange> Changes => this.changes;

        /// <summary>
        /// Resets the list of changes in the <see cref="TrackableStructure"/>.
        /// </summary>
        public void ResetChanges()
        {
            // The null-conditional call makes this a no-op on nested structures.
            this.changes?.Clear();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Gets the enumerator for the list of component {name, value} pairs.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (KeyValuePair<string, ComponentValue> component in this.components)
            {
                // Uninitialized components are enumerated too, with a null value.
                yield return new KeyValuePair<string, object>(component.Key, component.Value.GetValue());
            }
        }

        /// <summary>
        /// Indexer to a structure component by its name.
        /// </summary>
        /// <param name="name">Name of the structure component.</param>
        /// <returns>
        /// Returns the content of the structure component with the name <paramref name="name"/>.
        /// Or <see langword="null"/> if the structure component is not initialized.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="MemoryException">No member with the name <paramref name="name"/> exists.</exception>
        public object this[string name]
        {
            get { return this.GetValue<object>(name); }
            set { this.SetValue(name, value); }
        }

        /// <summary>
        /// Determines if the structure contains a component with the specified name.
        /// </summary>
        /// <param name="componentName">
        /// The name of the member that has been declared in the structure definition.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <see langword="null"/>.</exception>
        public bool ContainsComponent(string componentName)
        {
            // A null name throws ArgumentNullException from the dictionary lookup.
            return this.components.ContainsKey(componentName);
        }

        /// <summary>
        /// Determines whether the specified component is initialized.
        /// </summary>
        /// <param name="componentName">
        /// The name of the component which is declared in the structure.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <see langword="null"/>.</exception>
        public bool IsComponentInitialized(string componentName)
        {
            return this.components.TryGetValue(componentName, out ComponentValue value) && value.IsInitialized;
        }

        /// <summary>
        /// Gets the value of the component with the specified name.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the component to get. This must be compatible with the type of the passed content.
        /// </typeparam>
        /// <param name="componentName">
        /// The name of the component which is declared in the structure.
        /// Or a top level component and subcomponents separated by dots (e.g. <c>MyStruc.A.X</c>).
        /// </param>
        /// <returns>
        /// The value of the component with the name <paramref name="componentName"/> or
        /// <c>null</c> if the component is not initialized.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <c>null</c>.</exception>
        /// <exception cref="MemoryException">
        /// No member named <paramref name="componentName"/> exists.
        /// -or-
        /// Accessing of subcomponents is not possible because <paramref name="componentName"/> is not a structure.
        /// -or-
        /// The specified member is not defined.
        /// </exception>
        /// <exception cref="InvalidCastException">
        /// Type of the content of the component is not compatible with <typeparamref name="T"/>.
        /// </exception>
        public T GetValue<T>(string componentName)
        {
            return this.GetValue<T>(componentName, null);
        }

        /// <summary>
        /// Gets the value of the component with the specified name.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the component to get. This must be compatible with the type of the passed content.
        /// </typeparam>
        /// <param name="componentName">
        /// The name of the component which is declared in the structure.
        /// Or a top level component and subcomponents separated by dots (e.g. <c>MyStruc.A.X</c>).
        /// </param>
        /// <param name="defaultValue">Callback delegate to get the default value for uninitialized component values.</param>
        /// <returns>
        /// The value of the component with the name <paramref name="componentName"/> or
        /// <c>null</c> if the component is not initialized.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <c>null</c>.</exception>
        /// <exception cref="MemoryException">
        /// No member named <paramref name="componentName"/> exists.
        /// -or-
        /// Accessing of subcomponents is not possible because <paramref name="componentName"/> is not a structure.
        /// -or-
        /// The specified member is not defined.
        /// </exception>
        /// <exception cref="InvalidCastException">
        /// Type of the content of the component is not compatible with <typeparamref name="T"/>.
        /// </exception>
        public T GetValue<T>(string componentName, Func<T> defaultValue)
        {
            if (componentName == null)
            {
                throw new ArgumentNullException(nameof(componentName));
            }

            // A dotted name is split into a path, e.g. "A.B.X" becomes [A, B, X], and each level
            // is resolved in turn.
            if (componentName.Contains('.'))
            {
                return this.GetComponentValue<T>(componentName.Split('.'), defaultValue);
            }
            else
            {
                return this.GetComponentValue<T>(componentName, defaultValue);
            }
        }

        public T GetValue<T>(IList<string> paths)
        {
            return this.GetValue<T>(paths, null);
        }

        public T GetValue<T>(IList<string> paths, Func<T> defaultValue)
        {
            return this.GetComponentValue<T>(paths, defaultValue);
        }

        public void SetValue(IList<string> paths, object value)
        {
            this.SetComponentValue(paths, value);
        }

        /// <summary>
        /// Sets the value of the component with the specified name.
        /// </summary>
        /// <param name="componentName">
        /// The name of the component which is declared in the structure.
        /// Or a top level component and subcomponents separated by dots (e.g. <c>MyStruc.A.X</c>).
        /// </param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <c>null</c>.</exception>
        /// <exception cref="MemoryException">
        /// No member named <paramref name="componentName"/> exists.
        /// -or-
        /// Accessing of subcomponents is not possible because <paramref name="componentName"/> is not a structure.
        /// </exception>
        /// <exception cref="InvalidCastException">
        /// Type of <paramref name="value"/> is not compatible with the declared type of
        /// the component to set.
        /// </exception>
        public void SetValue(string componentName, object value)
        {
            if (componentName == null)
            {
                throw new ArgumentNullException(nameof(componentName));
            }

            if (componentName.Contains('.'))
            {
                this.SetComponentValue(componentName.Split('.'), value);
            }
            else
            {
                this.SetComponentValue(componentName, value);
            }
        }

        /// <summary>
        /// Gets the declared type of a structure component.
        /// </summary>
        /// <param name="componentName">Name of the <see cref="IStructure"/>'s component.</param>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <see langword="null"/>.</exception>
        /// <returns>
        /// <see cref="IKrlDataType"/> which defines the type of the component
        /// <paramref name="componentName"/>.
        /// <see langword="null"/> if the component does not exist.
        /// </returns>
        public IKrlDataType GetComponentType(string componentName)
        {
            // Like ContainsComponent, a null name throws; only an unknown name gives null.
            if (this.components.TryGetValue(componentName, out ComponentValue componentValue))
            {
                return componentValue.DataType;
            }

            return null;
        }

        public void Freeze()
        {
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Gets or sets whether the structure is a prototype. If the structure is a prototype the structure's components
        /// don't have any values. So uninitialized components have 0 as their value, instead of getting an exception.
        /// </summary>
        public bool IsPrototype { get; set; }

        /// <summary>
        /// Type information about the structure. If the value is <see langword="null"/> the type is declared
        /// by a type alias.
        /// </summary>
        public IStructureTypeInfo TypeInfo { get; }

        /// <summary>
        /// Gets debug informations about an <see cref="TrackableStructure"/> instance.
        /// </summary>
        public string DebugInfo
        {
            get
            {
                string typeName = this.TypeInfo?.TypeName;
                if (typeName == null)
                {
                    return "DynamicStructure {" +
                        string.Join(", ", components.Values.Select(c => c.DebugInfo)) + "}";
                }
                else
                {
                    return typeName + " {" +
                        string.Join(", ", components.Values.Select(c => c.DebugInfo)) + "}";
                }
            }
        }

        public virtual TrackableStructure Clone()
        {
            // The clone is a new root structure with its own empty change list, even when this
            // instance is nested.
            var result = new TrackableStructure(this.TypeInfo);
            foreach (KeyValuePair<string, ComponentValue> component in components)
            {
                object value = component.Value.GetValue();
                // Cloneable values are copied so the clone does not share mutable components;
                // other values are shared as-is.
                object valueClone = value is ICloneable c ? c.Clone() : value;

                // Filling the clone does not record changes or raise ValueChanged.
                result.components[component.Key].SetValue(valueClone, false);
            }

            result.IsPrototype = this.IsPrototype;
            return result;
        }

        #region IMemberAccess

        public override string ToString()
        {
            // Only initialized components are listed, e.g. "{ X 1.5, Y 2 }".
            return "{ " + string.Join(", ", components.Where(p => p.Value.IsInitialized).Select(p => p.Key + " " + ToInvariantString(p.Value)).ToArray()) + " }";
        }

        #endregion

        /// <summary>
        /// Gets a component of the structure instance by names of levels.
        /// </summary>
        /// <typeparam name="T">Type of the result value.</typeparam>
        /// <param name="paths">The sequence of structure component names.</param>
        /// <param name="defaultValue">
        /// Callback to get the default value to return for uninitialized variables.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="paths"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="paths"/> is empty.</exception>
        /// <exception cref="MemoryException">
        /// The value of any sub-path has not been initialized (if no default value is specified by <paramref name="defaultValue"/>).
        /// -or-
        /// The value of any sub-path is not a structure.
        /// -or-
        /// One of the names in <paramref name="paths"/> is not defined in the declaration of the structure.
        /// </exception>
        protected T GetComponentValue<T>([NotNull] IList<string> paths, Func<T> defaultValue)
        {
            if (paths == null)
            {
                throw new ArgumentNullException(nameof(paths));
            }

            if (paths.Count == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(paths));
            }

            if (paths.Count == 1)
            {
                return this.GetComponentValue(paths[0], defaultValue);
            }

            string firstComponentName = paths[0];
            // When a default callback is given, an undefined name returns the default instead of
            // throwing, unlike the set path.
            if (!components.TryGetValue(firstComponentName, out ComponentValue componentValue))
            {
                if (defaultValue != null)
                {
                    return defaultValue();
                }
                else
                {
                    throw CreateNotDefinedException(firstComponentName);
                }
            }

            if (!componentValue.IsInitialized)
            {
                if (defaultValue != null)
                {
                    return defaultValue();
                }
                else
                {
                    throw CreateNotInitializedException(firstComponentName);
                }
            }

            // Any IStructure value allows descent, not only TrackableStructure, so the remaining
            // path is resolved by that structure's own rules.
            if (!(componentValue.GetValue() is IStructure structure))
            {
                throw CreateNoStructureException(firstComponentName, string.Join(".", paths));
            }

            var restPaths = new List<string>(paths.Count - 1);
            restPaths.AddRange(paths.Skip(1));
            // The default callback is passed on, so a missing or uninitialized deeper component
            // also returns the default.
            return structure.GetValue<T>(restPaths, defaultValue);
        }

        /// <summary>
        /// Gets a structure component of the structure instance.
        /// </summary>
        /// <typeparam name="T">Type of the result value.</typeparam>
        /// <param name="componentName">The name of the component to get.</param>
        /// <param name="defaultValue">
        /// Callback to get the default value to return for uninitialized variables.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <see langword="null"/>.</exception>
        /// <exception cref="MemoryException">
        /// The value of the component <paramref name="componentName"/> has not been initialized
        /// (if no default value is specified by <paramref name="defaultValue"/>).
        /// -or-
        /// <paramref name="componentName"/> is not defined in the declaration of the structure.
        /// </exception>
        /// <exception cref="InvalidCastException">
        /// The value of the specified component is not compatible with type <typeparamref name="T"/>.
        /// </exception>
        protected T GetComponentValue<T>(string componentName, Func<T> defaultValue)
        {
            if (componentName == null)
            {
                throw new ArgumentNullException(nameof(componentName));
            }

            if (!this.components.TryGetValue(componentName, out ComponentValue componentValue))
            {
                if (defaultValue != null)
                {
                    return defaultValue();
                }
                else
                {
                    throw CreateNotDefinedException(componentName);
                }
            }

            if (!componentValue.IsInitialized)
            {
                if (defaultValue != null)
                {
                    return defaultValue();
                }
                else
                {
                    throw CreateNotInitializedException(componentName);
                }
            }

            // The stored value is converted to T; an incompatible T throws InvalidCastException.
            return KrlConvert.ChangeType<T>(componentValue.GetValue());
        }

        /// <summary>
        /// Sets a component of the structure instance by names of levels.
        /// </summary>
        /// <param name="paths">The sequence of structure component names.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="paths"/> is empty.
        /// -or-
        /// <paramref name="value"/> is the wrong type for the specified component.
        /// </exception>
        /// <exception cref="ArgumentNullException"><paramref name="paths"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidCastException">
        /// The type of <paramref name="value"/> is not compatible with the declared type of the
        /// component to set.
        /// </exception>
        /// <exception cref="MemoryException">
        /// The value of the specified component is not a structure (nested structure access not possible).
        /// -or-
        /// The value of the specified component has not been initialized.
        /// -or-
        /// One of the names in <paramref name="paths"/> is not defined in the declaration of the structure.
        /// </exception>
        protected void SetComponentValue(IList<string> paths, object value)
        {
            if (paths == null)
            {
                throw new ArgumentNullException(nameof(paths));
            }

            if (paths.Count == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(paths));
            }

            if (paths.Count == 1)
            {
                this.SetComponentValue(paths[0], value);
                return;
            }

            string firstComponentName = paths[0];
            if (!components.TryGetValue(firstComponentName, out ComponentValue componentValue))
            {
                throw CreateNotDefinedException(firstComponentName);
            }

            // Setting through an uninitialized intermediate structure is rejected rather than
            // creating it.
            if (!componentValue.IsInitialized)
            {
                throw CreateNotInitializedException(firstComponentName);
            }

            if (!(componentValue.GetValue() is IStructure structure))
            {
                throw CreateNoStructureException(firstComponentName, string.Join(".", paths));
            }

            var restPaths = new List<string>(paths.Count - 1);
            restPaths.AddRange(paths.Skip(1));
            // The nested component's owner records the change, so a TrackableStructure child
            // reports the full dotted path to the root.
            structure.SetValue(restPaths, value);
        }

        /// <summary>
        /// Sets a structure component of the structure.
        /// </summary>
        ///<param name="componentName">The name of the component to set.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="MemoryException"><paramref name="componentName"/> is not defined.</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> is the wrong type for the specified member.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="componentName"/> is <see langword="null"/>.</exception>
        protected void SetComponentValue(string componentName, object value)
        {
            if (!this.components.TryGetValue(componentName, out ComponentValue componentValue))
            {
                throw CreateNotDefinedException(componentName);
            }

            // Any direct write ends prototype status, even when the value written is null.
            this.IsPrototype = false;
            componentValue.SetValue(value, true);
        }

        private void Add(IKrlIdentifier identifier, IKrlDataType dataType)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            if (dataType == null)
            {
                throw new ArgumentNullException(nameof(dataType));
            }

            string name = identifier.Name;
            // Array components are rejected, so a structure type with an array member cannot be
            // built as a trackable structure.
            if (dataType.IsArray())
            {
                throw new NotSupportedException("Array " + name + " not supported in trackable structures.");
            }

            this.components.Add(name, new ComponentValue(this, name, dataType));
        }

        private MemoryException CreateNoStructureException(string componentName, string path)
        {
            if (this.TypeInfo != null)
            {
                return new MemoryException(string.Format(
                    "The component '{0}' is not a structure in '{1}'. Accessing path {2} is not possible.",
                    componentName,
                    this.TypeInfo.TypeDeclaration,
                    path));
            }
            else
            {
                return new MemoryException("The component '" + componentName + "' is not a structure. Accessing path " + path + " is not possible.");
            }
        }

        private MemoryException CreateNotDefinedException(string componentName)
        {
            if (this.TypeInfo != null)
            {
                return new MemoryException(string.Format(
                    "The component '{0}' is not defined in '{1}'.",
                    componentName,
                    this.TypeInfo.TypeDeclaration));
            }
            else
            {
                return new MemoryException("The component '" + componentName + "' is not defined.");
            }
        }

        private MemoryException CreateNotInitializedException(string componentName)
        {
            return new MemoryException(InterpreterError.ComponentNotInitialized(componentName));
        }

        private void RaiseValueChanged()
        {
            this.ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void TrackChange(string name, object value)
        {
            if (this.parent != null)
            {
                // Names grow by one level per parent, e.g. a change of X inside component A is
                // recorded at the root as "A.X".
                this.parent.TrackChange(this.parentComponentName + "." + name, value);
            }
            else
            {
                this.changes.Add(new TrackedChange(name, value));
            }
        }

        internal static string ToInvariantString(object v)
        {
            if (v is IConvertible convertible)
            {
                return convertible.ToString(CultureInfo.InvariantCulture);
            }

            // A null value throws here; callers pass initialized values only.
            return v.ToString();
        }

        [DebuggerDisplay("{DebugInfo}")]
        private sealed class ComponentValue
        {
            private readonly TrackableStructure structureValue;
            private object scalarValue;

            public ComponentValue(TrackableStructure owner, string name, IKrlDataType dataType)
            {
                this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
                this.Name = name ?? throw new ArgumentNullException(nameof(name));
                this.DataType = dataType ?? throw new ArgumentNullException(nameof(dataType));

                this.TargetClrType = KrlConvert.GetTargetClrType(dataType);
                this.scalarValue = null;
                this.structureValue = null;
                if (this.IsStructure)
                {
                    // Nested structure types are looked up in the scope of the owner's type, and
                    // the scope must implement IMemoryTypeAccess or the cast throws.
                    ITypeDescriptor descriptor = owner.TypeInfo.MemoryScope.GetType(this.DataType.GetName());
                    // The nested instance is created once and kept; later assignments copy into
                    // it, so references to it stay valid.
                    this.structureValue = new TrackableStructure(this.Owner, name, new StructureTypeInfo(descriptor.MemoryScope, (IKrlStrucDeclaration)descriptor.TypeDeclaration));
                    // Changes inside the nested structure surface as ValueChanged on the owner as
                    // well.
                    this.structureValue.ValueChanged += this.OnChildValueChanged;
                }

                this.IsInitialized = false;
            }

            public IKrlDataType DataType { get; }

            /// <summary>
            /// Gets debug information about an <see cref="ComponentValue"/>.
            /// </summary>
            public string DebugInfo
            {
                get
                {
                    object value = this.GetValue();
                    string valueInfo = this.IsInitialized ? (value as IConvertible)?.ToString(CultureInfo.InvariantCulture) ?? value.ToString() : "(null)";

                    return this.Name + ": " + valueInfo + " [" + this.DataType.GetName() + "]";
                }
            }

            public bool IsInitialized { get; private set; }

            private bool IsStructure => this.TargetClrType == typeof(IStructure);

            private string Name { get; }

            private TrackableStructure Owner { get; }

            /// <summary>
            /// CLR type which corresponds to <see cref="DataType"/>.
            /// </summary>
            private Type TargetClrType { get; }

            public object GetValue()
            {
                if (!this.IsInitialized)
                {
                    return null;
                }

                // A structure component always returns the same nested instance once initialized.
                return this.IsStructure ? this.structureValue : this.scalarValue;
            }

            public void SetValue(object newValue, bool track)
            {
                if (this.IsStructure)
                {
                    this.SetStructureValue(newValue);
                }
                else
                {
                    this.SetScalarValue(newValue);
                }

                if (track)
                {
                    // The change is recorded before the event is raised, so handlers already see
                    // it in Changes.
                    this.Owner.TrackChange(this.Name, this.GetValue());
                    this.Owner.RaiseValueChanged();
                }
            }

            public override string ToString()
            {
                return (this.GetValue() as IConvertible)?.ToString(CultureInfo.InvariantCulture) ?? this.GetValue().ToString();
            }

            private object ConvertValue(object newValue)
            {
                // A data type with no CLR mapping keeps the value unconverted.
                if (newValue == null || this.TargetClrType == null)
                {
                    return newValue;
                }

                return KrlConvert.ChangeType(newValue, this.TargetClrType);
            }

            private void OnChildValueChanged(object sender, EventArgs e)
            {
                this.Owner.RaiseValueChanged();
            }

            private void SetScalarValue(object newValue)
            {
                this.scalarValue = ConvertValue(newValue);
                // Assigning null makes the component uninitialized again.
                this.IsInitialized = this.scalarValue != null;
            }

            private void SetStructureValue(object newValue)
            {
                // Null clears every nested component without tracking and marks this component
                // uninitialized.
                if (newValue == null)
                {
                    foreach (KeyValuePair<string, ComponentValue> component in this.structureValue.components)
                    {
                        component.Value.SetValue(null, false);
                    }
                    this.IsInitialized = false;
                }
                else
                {
                    IStructure newStructure = (IStructure)newValue;
                    foreach (KeyValuePair<string, ComponentValue> component in this.structureValue.components)
                    {
                        // Values are copied component by component; components uninitialized in
                        // the source are cleared, and names absent from the source structure are
                        // also cleared.
                        if (newStructure.IsComponentInitialized(component.Key))
                        {
                            component.Value.SetValue(newStructure[component.Key], false);
                        }
                        else
                        {
                            component.Value.SetValue(null, false);
                        }
                    }

                    // The component counts as initialized even if every copied nested component
                    // ended up null.
                    this.IsInitialized = true;
                }
            }
        }

        private sealed class TrackedChange : ITrackedStructureChange
        {
            public TrackedChange(string fullName, object newValue)
            {
                this.FullName = fullName;
                this.NewValue = newValue;
            }

            public string FullName { get; }

            public object NewValue { get; }

            public override string ToString()
            {
                string value;
                if (this.NewValue == null)
                {
                    value = "(null)";
                }
                else
                {
                    value = (this.NewValue as IConvertible)?.ToString(CultureInfo.InvariantCulture) ?? this.NewValue.ToString();
                }

                return this.FullName + ": " + value;
            }
        }
    }
}
