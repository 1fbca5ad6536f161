using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// Represents a specified instance of a complex KRL datatype which could is defined by <c>STRUC</c>.
    /// </summary>
    [DebuggerDisplay("{DebugInfo}")]
    public class Structure : IStructure
    {
        private readonly IDictionary<string, IStructureComponentValue> components;

        private StructureAssignmentBehavior assignmentBehavior;

        private int currentEditTransactions;
        private bool changeInTransaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="Structure"/> class.
        /// </summary>
        public Structure()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Structure"/> class.
        /// </summary>
        /// <param name="typeInfo">The declaration of the structure.</param>
        public Structure(IStructureTypeInfo typeInfo)
        {
            this.TypeInfo = typeInfo;
            // Component names are case-insensitive, so "X" and "x" refer to the same component;
            // adding both throws.
            this.components = new Dictionary<string, IStructureComponentValue>(5, StringComparer.InvariantCultureIgnoreCase);

            IKrlStrucDeclaration structureDeclaration = typeInfo?.TypeDeclaration;
            if (structureDeclaration != null)
            {
                foreach (IKrlStrucMember newMember in structureDeclaration.Members)
                {
                    foreach (IKrlIdentifier id in newMember.Identifiers)
                    {
                        this.Add(id, newMember.Type);
                    }
                }

                // A structure built from a declaration is frozen, so only the declared members can
                // be set. A structure without a declaration stays open and grows when unknown
                // names are set.
                this.IsFrozen = true;
            }

            // A new structure counts as a prototype until its first component assignment clears
            // the flag.
            this.IsPrototype = true;
        }

        /// <summary>
        /// The given dictionary is used directly rather than copied, and each component is rewired
        /// to notify this structure.
        /// </summary>
        internal Structure(IStructureTypeInfo typeInfo, IDictionary<string, IStructureComponentValue> components)
        {
            this.components = components;
            foreach (IStructureComponentValue component in components.Values)
                component.OnValueChanged = this.RaiseValueChanged;

            this.TypeInfo = typeInfo;

            this.IsFrozen = true;
            this.IsPrototype = true;
        }

        public event EventHandler ValueChanged;

        /// <inheritdoc />
        public bool IsPrototype { get; set; }

        /// <inheritdoc />
        public IStructureTypeInfo TypeInfo { get; }

        /// <inheritdoc />
        public IDisposable BeginEdit()
        {
            // Edits can be nested. Only the outermost BeginEdit resets the change flag, and only
            // the last dispose raises a single ValueChanged, and only if something changed.
            if (Interlocked.Increment(ref this.currentEditTransactions) == 1)
                this.changeInTransaction = false;

            return new GenericDisposable(() =>
            {
                // The disposer does not guard against being disposed twice, and every extra
                // dispose decrements the counter again.
                if (Interlocked.Decrement(ref this.currentEditTransactions) == 0 && this.changeInTransaction)
                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (var component in this.components)
            {
                yield return new KeyValuePair<string, object>(component.Key, component.Value.GetValue());
            }
        }

        /// <inheritdoc />
        public object this[string name]
        {
            get => this.GetValue<object>(name);
            set => this.SetValue(name, value);
        }

        /// <inheritdoc />
        public bool ContainsComponent(string componentName)
        {
            return this.components.ContainsKey(componentName);
        }

        /// <inheritdoc />
        public bool IsComponentInitialized(string componentName)
        {
            return this.components.TryGetValue(componentName, out var value)
                   && value.IsInitialized;
        }

        /// <inheritdoc />
        public T GetValue<T>(string componentName)
        {
            return this.GetValue<T>(componentName, null);
        }

        /// <inheritdoc />
        public T GetValue<T>(string componentName, Func<T> defaultValue)
        {
            if (componentName == null)
                throw new ArgumentNullException(nameof(componentName));

            // A dotted name such as "A.B.C" is split and resolved through nested structures.
            if (componentName.Contains("."))
                return this.GetComponentValue<T>(componentName.Split('.'), defaultValue);

            return this.GetComponentValue<T>(componentName, defaultValue);
        }

        /// <inheritdoc />
        public T GetValue<T>(IList<string> paths)
        {
            return this.GetValue<T>(paths, null);
        }

        /// <inheritdoc />
        public T GetValue<T>(IList<string> paths, Func<T> defaultValue)
        {
            return this.GetComponentValue<T>(paths, defaultValue);
        }

        /// <inheritdoc />
        public void SetValue(IList<string> paths, object value)
        {
            this.SetComponentValue(paths, value);
        }

        /// <inheritdoc />
        public void SetValue(string componentName, object value)
        {
            if (componentName == null)
                throw new ArgumentNullException(nameof(componentName));

            if (componentName.Contains("."))
                this.SetComponentValue(componentName.Split('.'), value);
            else
                this.SetComponentValue(componentName, value);
        }

        /// <inheritdoc />
        public IKrlDataType GetComponentType(string componentName)
        {
            return this.components.TryGetValue(componentName, out IStructureComponentValue component)
                ? component.DataType
                : null;
        }

        /// <inheritdoc />
        public void Freeze()
        {
            this.IsFrozen = true;
        }

        /// <inheritdoc />
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <inheritdoc />
        public StructureAssignmentBehavior AssignmentBehavior
        {
            get => this.assignmentBehavior;
            set
            {
                this.assignmentBehavior = value;
                foreach (var componentVariable in this.components)
                {
                    // The behavior is passed down to structure components that exist now;
                    // structures assigned later keep their own setting.
                    if (componentVariable.Value.GetValue() is IStructure innerStructure)
                        innerStructure.AssignmentBehavior = this.assignmentBehavior;
                }
            }
        }

        /// <inheritdoc />
        public string DebugInfo
        {
            get
            {
                string typeName = this.TypeInfo?.TypeName;
                // A structure without a type name is shown as "DynamicStructure {...}".
                if (typeName == null)
                    return "DynamicStructure {" + string.Join(", ", this.components.Values.Select(c => c.DebugInfo)) + "}";

                return typeName + " {" + string.Join(", ", this.components.Values.Select(c => c.DebugInfo)) + "}";
            }
        }

        /// <inheritdoc />
        public bool IsFrozen { get; private set; }

        /// <summary>
        /// Exchanges the content of the <paramref name="structure"/> with that of a new structure.
        /// </summary>
        public static void ExchangeStructureContent(IStructure structure, IStructure newStructure)
        {
            if (structure == null)
                throw new ArgumentNullException(nameof(structure));
            if (newStructure == null)
                throw new ArgumentNullException(nameof(newStructure));

            // The batch makes the whole exchange raise one ValueChanged instead of one per
            // component.
            using (structure.BeginEdit())
            {
                foreach (KeyValuePair<string, object> pair in newStructure)
                {
                    // Only components that the target already has are copied. With
                    // IgnoreUninitializedComponents, uninitialized source components leave the
                    // target unchanged.
                    if (structure.ContainsComponent(pair.Key)
                        && (structure.AssignmentBehavior != StructureAssignmentBehavior.IgnoreUninitializedComponents || newStructure.IsComponentInitialized(pair.Key)))
                        structure.SetValue(pair.Key, (pair.Value as ICloneable)?.Clone() ?? pair.Value);
                }

                if (structure is IFrame frame)
                {
                    // A frame always takes the source's Supplement, and gets null if the source is
                    // not a frame.
                    frame.Supplement = (newStructure as IFrame)?.Supplement;
                }
            }
        }

        /// <summary>
        /// Clones the current structure with its actual content.
        /// </summary>
        /// <returns>Returns a clone of the current structure.</returns>
        public virtual Structure Clone()
        {
            var clone = this.CreateNew();
            foreach (var component in this.components)
            {
                object value = (component.Value.GetValue() as ICloneable)?.Clone()
                               ?? component.Value.GetValue();

                // Setting values clears IsPrototype on the clone, so the flag is copied back
                // afterwards.
                clone.SetComponentValue(component.Key, value);
            }

            clone.IsPrototype = this.IsPrototype;
            return clone;
        }

        /// <summary>
        /// Dynamically creates a new component definition.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="value">The initial value for that component.</param>
        /// <exception cref="MemoryException">Thrown when the structure is frozen and can not add any components anymore.</exception>
        public void Add(string name, object value)
        {
            if (this.IsFrozen)
                throw new MemoryException("Structure is frozen and can not add components any longer.");

            // Components added by name have no data type, so their values are stored without
            // conversion.
            this.components.Add(name, new StructureComponentValue(name, null, value) { OnValueChanged = this.RaiseValueChanged });
            this.RaiseValueChanged();
        }

        /// <summary>
        /// Dynamically creates a new component definition.
        /// <param name="identifier">The (optional) identifier of the variable.</param>
        /// <param name="dataType">The dataype of the variable.</param>
        /// <exception cref="MemoryException">Thrown when the structure is frozen and can not add any components anymore.</exception>
        /// </summary>
        /// <param name="identifier">The variable identifier which has to be a valid identifier for the selected context.</param>
        /// <param name="dataType">The datatype of the variable.</param>
        public void Add(IKrlIdentifier identifier, IKrlDataType dataType)
        {
            if (identifier == null)
                throw new ArgumentNullException(nameof(identifier));
            if (dataType == null)
                throw new ArgumentNullException(nameof(dataType));

            if (this.IsFrozen)
                throw new MemoryException("Structure is frozen and can not add components any longer.");

            string name = identifier.Name;
            object value = null;

            // An array component is created empty using its first index spec, or the declared size
            // of the array type when the identifier has none; any other component starts as null,
            // which means uninitialized.
            if (dataType.IsArray())
                value = new KrlArray(dataType, identifier.Indices.Any() ? identifier.Indices.First() : (dataType as IKrlArrayType)?.Size ?? 0);

            this.components.Add(name, new StructureComponentValue(name, dataType, value) { OnValueChanged = this.RaiseValueChanged });
            this.RaiseValueChanged();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "{ " + string.Join(", ",
                       this.components
                           .Where(p => p.Value.IsInitialized)
                           .Select(FormatMember)) + " }";

            string FormatMember(KeyValuePair<string, IStructureComponentValue> member)
            {
                string valueAsString = ToFormattedString(member.Value);
                return member.Value?.GetValue() is IArray
                    ? member.Key + "[] \"" + (string.IsNullOrEmpty(valueAsString) ? " " : valueAsString) + "\""
                    : member.Value?.GetValue() is char ? member.Key + " \"" + valueAsString + "\"" : member.Key + " " + valueAsString;
            }

            string ToFormattedString(object value)
            {
                return value is IConvertible convertibleValue
                    ? convertibleValue.ToString(CultureInfo.InvariantCulture)
                    : value.ToString();
            }
        }

        /// <summary>
        /// Gets the value of a (nested) component using the provided identifier path.
        /// <param name="paths">The path inside the structure hierachie.</param>
        /// <param name="defaultValue">A function that generates a default value that will be returned if the requested value is not allocated.</param>
        /// <exception cref="MemoryException">Thrown when a value with a name does not exist or when the requested type does not match the declaration.</exception>
        /// </summary>
        /// <typeparam name="T">The type of the value which should be returned.</typeparam>
        protected T GetComponentValue<T>([NotNull] IList<string> paths, Func<T> defaultValue)
        {
            if (paths == null)
                throw new ArgumentNullException(nameof(paths));
            if (paths.Count == 0)
                throw new ArgumentException("Value cannot be an empty collection.", nameof(paths));

            if (paths.Count == 1)
                return this.GetComponentValue(paths[0], defaultValue);

            string componentName = paths[0];

            if (!this.components.TryGetValue(componentName, out var component))
                return defaultValue != null ? defaultValue() : throw this.CreateNotDefinedException(componentName);

            if (!component.IsInitialized)
                return defaultValue != null ? defaultValue() : throw this.CreateNotInitializedException(componentName);

            if (!(component.GetValue() is IStructure comp))
                throw this.CreateNoStructureException(componentName, string.Join(".", paths));

            // The rest of the path is handed to the nested structure, so "A.B.C" resolves A here
            // and "B.C" inside A.
            var list = new List<string>(paths.Count - 1);
            list.AddRange(paths.Skip(1));

            return comp.GetValue<T>(list, defaultValue);
        }

        /// <summary>
        /// Gets the value of a component using the provided identifier path.
        /// <param name="componentName">The path inside the structure hierachie.</param>
        /// <param name="defaultValue">A function that generates a default value that will be returned if the requested value is not allocated.</param>
        /// <exception cref="MemoryException">Thrown when a value with the name does not exist or when the requested type does not match the declaration.</exception>
        /// </summary>
        /// <typeparam name="T">The type of the value which should be returned.</typeparam>
        protected T GetComponentValue<T>(string componentName, Func<T> defaultValue)
        {
            if (componentName == null)
                throw new ArgumentNullException(nameof(componentName));
            if (!this.components.TryGetValue(componentName, out IStructureComponentValue structureComponent))
                return defaultValue != null ? defaultValue() : throw this.CreateNotDefinedException(componentName);

            if (!structureComponent.IsInitialized)
                return defaultValue != null ? defaultValue() : throw this.CreateNotInitializedException(componentName);

            return KrlConvert.ChangeType<T>(structureComponent.GetValue());
        }

        /// <summary>
        /// Sets the value of a (nested) component using the provided identifier path.
        /// <param name="paths">The path inside the structure hierachie.</param>
        /// <param name="value">The value which shoould be stored in the variable.</param>
        /// <exception cref="MemoryException">Thrown when the value of the variable can not be accessed.</exception>
        /// </summary>
        protected void SetComponentValue(IList<string> paths, object value)
        {
            if (paths == null)
                throw new ArgumentNullException(nameof(paths));
            if (paths.Count == 0)
                throw new ArgumentException("Value cannot be an empty collection.", nameof(paths));

            if (paths.Count == 1)
            {
                this.SetComponentValue(paths[0], value);
                return;
            }

            string componentName = paths[0];
            // Unlike reading, writing through a nested path has no default and always throws on a
            // missing or uninitialized component.
            if (!this.components.TryGetValue(componentName, out var component))
                throw this.CreateNotDefinedException(componentName);
            if (!component.IsInitialized)
                throw this.CreateNotInitializedException(componentName);
            if (!(component.GetValue() is IStructure comp))
                throw this.CreateNoStructureException(componentName, string.Join(".", paths));

            var list = new List<string>(paths.Count - 1);
            list.AddRange(paths.Skip(1));
            comp.SetValue(list, value);
        }

        /// <summary>
        /// Sets the value of a component using the provided identifier path.
        /// <param name="componentName">The path inside the structure hierachie.</param>
        /// <param name="value">The value which shoould be stored in the variable.</param>
        /// <exception cref="MemoryException">Thrown when the value of the variable can not be accessed.</exception>
        /// </summary>
        protected void SetComponentValue(string componentName, object value)
        {
            if (this.components.TryGetValue(componentName, out IStructureComponentValue structureComponent))
            {
                // Any successful write marks the structure as no longer a prototype.
                this.IsPrototype = false;
                structureComponent.SetValue(value);
            }
            else
            {
                // A frozen structure rejects unknown names; an open one adds them as new
                // components.
                if (this.IsFrozen)
                    throw this.CreateNotDefinedException(componentName);

                this.IsPrototype = false;
                this.Add(componentName, value);
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="Structure"/> with the same declaration and type info as this structure.
        /// </summary>
        /// <returns>A new structure instance.</returns>
        protected virtual Structure CreateNew()
        {
            return new Structure(this.TypeInfo);
        }

        private MemoryException CreateNotDefinedException(string componentName)
        {
            return this.TypeInfo != null
                ? new MemoryException($"The component '{componentName}' is not defined in '{this.TypeInfo.TypeDeclaration}'.")
                : new MemoryException("The component '" + componentName + "' is not defined.");
        }

        private MemoryException CreateNoStructureException(string componentName, string path)
        {
            return this.TypeInfo != null
                ? new MemoryException($"The component '{componentName}' is not a structure in '{this.TypeInfo.TypeDeclaration}'. Accessing path {path} is not possible.")
                : new MemoryException("The component '" + componentName + "' is not a structure. Accessing path " + path + " is not possible.");
        }

        private MemoryException CreateNotInitializedException(string componentName)
        {
            return new MemoryException(InterpreterError.ComponentNotInitialized(componentName));
        }

        private void RaiseValueChanged()
        {
            // Inside an edit batch the notification is held back and raised once when the batch
            // ends.
            if (this.currentEditTransactions == 0)
                this.ValueChanged?.Invoke(this, EventArgs.Empty);
            else
                this.changeInTransaction = true;
        }
    }
}
