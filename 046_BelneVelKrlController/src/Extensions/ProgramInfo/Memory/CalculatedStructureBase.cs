using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    /// <summary>
    /// A structure where the values of the components are calculated at runtime.
    /// </summary>
    internal abstract class CalculatedStructureBase : IStructure
    {
        private readonly IStructure originalStructure;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedStructureBase"/> class.
        /// </summary>
        /// <param name="originalStructure">The original structure.</param>
        protected CalculatedStructureBase(IStructure originalStructure)
        {
            // Not null-checked. A null original fails on the first member access.
            this.originalStructure = originalStructure;
            // Writes always throw, so the structure is marked frozen for assignment handling.
            AssignmentBehavior = StructureAssignmentBehavior.Freeze;
        }

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Calculates the value of the specified component.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="defaultValue">The default value
        /// which would be returned if this structure would not have been wrapped.</param>
        /// <returns>
        /// The calculated value or <c>null</c> if the value should behave like it is not initialized.
        /// </returns>
        protected abstract object CalculateValue(string componentName, object defaultValue);

        #region IStructure

        public bool IsPrototype => false;

        /// <summary>
        /// Gets the structure type info.
        /// </summary>
        /// <value>The structure type info.</value>
        public IStructureTypeInfo TypeInfo => originalStructure.TypeInfo;

        /// <summary>
        /// Gets or sets a value indicating how values structures are handled in this structure.
        /// </summary>
        /// <value>A value indicating how values structures are handled in this structure.</value>
        /// <exception cref="System.Exception">The assigned value does not match the destination value.</exception>
        public StructureAssignmentBehavior AssignmentBehavior { get; set; }

        /// <summary>
        /// Throws an exception because setting calculated component values is not supported.
        /// </summary>
        public void SetValue(IList<string> paths, object value)
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Throws an exception because setting calculated component values is not supported.
        /// </summary>
        public void SetValue(string componentName, object value)
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Gets the value of the specified component.
        /// </summary>
        /// <typeparam name="T">The type of the component value.</typeparam>
        /// <param name="componentName">Name of the component.</param>
        /// <returns>The value of the component.</returns>
        public T GetValue<T>(string componentName)
        {
            return GetValue<T>(componentName, null);
        }

        /// <summary>
        /// Gets the value at the specified path.
        /// </summary>
        /// <typeparam name="T">The type of the component value that is expected.</typeparam>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="defaultValue">The default value which is used if the component is not defined.</param>
        /// <returns>The value of the specified component.</returns>
        public T GetValue<T>(string componentName, Func<T> defaultValue)
        {
            if (componentName == null)
                throw new ArgumentNullException("componentName");

            // A dotted name such as "A.B" is split and resolved through nested structures.
            if (componentName.Contains('.'))
                return GetComponentValue(componentName.Split('.'), defaultValue);

            return GetComponentValue(componentName, defaultValue);
        }

        /// <summary>
        /// Gets the value at the specified path.
        /// </summary>
        /// <typeparam name="T">The type of the component value that is expected.</typeparam>
        /// <param name="paths">An array of component names in which the first specifies the component in this structure
        /// and the following specify the component in the nested structure.</param>
        /// <returns>The value of the specified component.</returns>
        public T GetValue<T>(IList<string> paths)
        {
            return GetValue<T>(paths, null);
        }

        /// <summary>
        /// Gets the value at the specified path.
        /// </summary>
        /// <typeparam name="T">The type of the component value that is expected.</typeparam>
        /// <param name="paths">An array of component names in which the first specifies the component in this structure
        /// and the following specify the component in the nested structure.</param>
        /// <param name="defaultValue">The default value which is used if the component is not defined.</param>
        /// <returns>The value of the specified component.</returns>
        public T GetValue<T>(IList<string> paths, Func<T> defaultValue)
        {
            return GetComponentValue(paths, defaultValue);
        }

        /// <summary>
        /// Gets or sets the <see cref="object"/> with the specified name.
        /// </summary>
        /// <value>The <see cref="object"/>.</value>
        public object this[string name]
        {
            get => GetValue<object>(name);
            set => throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Checks if the structure contains the specified component.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <returns>
        /// true, if structure is of the specified type.
        /// </returns>
        public bool ContainsComponent(string componentName) => originalStructure.ContainsComponent(componentName);

        /// <summary>
        /// Gets the value type of the specified component.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <returns>The value type of the component.</returns>
        public Krl2.Contracts.IKrlDataType GetComponentType(string componentName)
        {
            return originalStructure.GetComponentType(componentName);
        }

        /// <summary>
        /// Does nothing because calculated structures are always frozen.
        /// </summary>
        public void Freeze()
        {
        }

        /// <summary>
        /// Checks if the specified component is initialized.
        /// </summary>
        /// <returns><c>true</c> if the component is initialized; otherwise <c>false</c>.</returns>
        public bool IsComponentInitialized(string componentName)
        {
            // Undefined components also return false here, because the default of null hides the
            // not-defined error.
            return GetComponentValue<object>(componentName, () => null) != null;
        }

        /// <summary>
        /// Creates a deep copy of the structure.
        /// </summary>
        /// <returns>A new <see cref="KrlStructure" />instance that is a deep copy of the current instance.</returns>
        public object Clone()
        {
            // The clone freezes the current calculated values into a FixStructure. Components that
            // read as uninitialized are left out.
            var values = new Dictionary<string, object>();

            foreach (var kvp in GetInitializedComponents())
            {
                object value = (kvp.Value as ICloneable)?.Clone() ?? kvp.Value;
                values.Add(kvp.Key, value);
            }

            return new FixStructure(originalStructure, values);
        }

        #region IEnumerable

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="IEnumerator{T}" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Enumeration yields every component of the original, including uninitialized ones as
            // null, unlike Clone and ToString.
            foreach (string component in originalStructure.Select(c => c.Key))
                yield return new KeyValuePair<string, object>(component, GetComponentValue<object>(component, () => null));
        }

        #endregion

        #region ICollection

        /// <summary>
        /// Gets the structure assignment transaction and begins assignment.
        /// </summary>
        /// <returns>The structure assignment transaction.</returns>
        public IDisposable BeginEdit()
        {
            // Edits are refused through the setters, so the transaction does nothing.
            return new GenericDisposable(null);
        }

        #endregion

        public event EventHandler ValueChanged;

        #endregion

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            string FormatMember(KeyValuePair<string, object> member)
            {
                var memberResult = ToFormattedString(member.Value);

                // An array member whose text is empty is shown as a single space between the
                // quotes.
                if (member.Value is IArray)
                    return member.Key + "[] \"" + (string.IsNullOrEmpty(memberResult) ? " " : memberResult) + "\"";
                if (member.Value is char)
                    return member.Key + " \"" + memberResult + "\"";
                return member.Key + " " + memberResult;
            }

            string ToFormattedString(object value)
            {
                var convertible = value as IConvertible;

                if (convertible == null)
                    return value.ToString();
                return convertible.ToString(CultureInfo.InvariantCulture);
            }

            return "{ " + string.Join(", ", GetInitializedComponents().Select(FormatMember)) + " }";
        }

        #region Get component value

        protected T GetComponentValue<T>([NotNull] IList<string> paths, Func<T> defaultValue)
        {
            if (paths == null)
                throw new ArgumentNullException("paths");
            if (paths.Count == 0)
                throw new ArgumentException("Value cannot be an empty collection.", "paths");

            if (paths.Count == 1)
                return GetComponentValue(paths[0], defaultValue);

            // Only the first path segment is calculated here. The remaining segments are resolved
            // by the nested structure.
            string firstComponentName = paths[0];
            if (!ContainsComponent(firstComponentName))
            {
                // Both a missing and an uninitialized first segment fall back to the default when
                // one is given. A default is not used when the value is not a structure.
                if (defaultValue != null) return defaultValue.Invoke();

                throw CreateNotDefinedException(firstComponentName);
            }

            object value = GetComponentValue<object>(firstComponentName, () => null);
            if (value == null)
            {
                if (defaultValue != null) return defaultValue.Invoke();

                throw CreateNotInitializedException(firstComponentName);
            }

            if (!(value is IStructure))
                throw CreateNoStructureException(firstComponentName, string.Join(".", paths));

            var newPath = new List<string>(paths.Count - 1);
            newPath.AddRange(paths.Skip(1));
            return ((IStructure) value).GetValue<T>(newPath, defaultValue);
        }

        protected T GetComponentValue<T>(string componentName, Func<T> defaultValue)
        {
            if (componentName == null)
                throw new ArgumentNullException("componentName");

            if (!ContainsComponent(componentName))
            {
                if (defaultValue != null) return defaultValue.Invoke();

                throw CreateNotDefinedException(componentName);
            }

            // The original's value, or null, is passed to the calculation as its default. The
            // calculated result replaces it.
            object originalValue = CalculateValue(componentName, originalStructure.GetValue<object>(componentName, () => null));
            if (originalValue == null)
            {
                if (defaultValue != null) return defaultValue.Invoke();

                throw CreateNotInitializedException(componentName);
            }

            // Conversion failures from ChangeType propagate unchanged.
            return KrlConvert.ChangeType<T>(originalValue);
        }

        private MemoryException CreateNoStructureException(string componentName, string path)
        {
            if (TypeInfo != null)
            {
                return new MemoryException(
                    string.Format("The component '{0}' is not a structure in '{1}'. Accessing path {2} is not possible.",
                                  componentName, TypeInfo.TypeDeclaration, path));
            }

            return new MemoryException("The component '" + componentName + "' is not a structure. Accessing path " + path +
                                       " is not possible.");
        }

        private MemoryException CreateNotDefinedException(string componentName)
        {
            if (TypeInfo != null)
            {
                return new MemoryException(string.Format("The component '{0}' is not defined in '{1}'.", componentName,
                                                         TypeInfo.TypeDeclaration));
            }

            return new MemoryException("The component '" + componentName + "' is not defined.");
        }

        private MemoryException CreateNotInitializedException(string componentName)
        {
            return new MemoryException(InterpreterError.ComponentNotInitialized(componentName));
        }

        private IEnumerable<KeyValuePair<string, object>> GetInitializedComponents()
        {
            foreach (string component in originalStructure.Select(c => c.Key))
            {
                // The original's value is read only when it is initialized, so the indexer is
                // never called on an uninitialized component.
                object originalValue =
                    originalStructure.IsComponentInitialized(component) ? originalStructure[component] : null;
                object calculatedValue = CalculateValue(component, originalValue);
                if (calculatedValue != null)
                    yield return new KeyValuePair<string, object>(component, calculatedValue);
            }
            
        }

        #endregion
    }
}
