using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using Syritia.ObjectStore;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Model
{
    /// <summary>
    /// Represents a property of a properties node that exports its values to an UI.
    /// </summary>
    /// <typeparam name="T">The type of the value that is stored in the property.</typeparam>
    public class PropertyValue<T> : ITypedValueData<T> where T : IConvertible
    {
        /// <summary>
        /// This starts as null, and DoErrorCheck sets it to string.Empty when the value is valid.
        /// Both null and empty mean no error.
        /// </summary>
        private string error;

        /// <summary>
        /// Fallback unit, used only when there is no property description or the description has no
        /// unit.
        /// </summary>
        private string unit = string.Empty;
        /// <summary>
        /// Resolved on first access through PropertyDescription. It stays null while the property
        /// does not exist on the node.
        /// </summary>
        private IPropertyDescription propertyDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue{T}"/> class.
        /// </summary>
        /// <param name="objectStore"><see cref="IObjectStore"/> that loaded the properties nodes.</param>
        /// <param name="propertiesNode">The <see cref="IPropertiesNode"/> that is parent of the properties node that contains the specified property.</param>
        /// <param name="propertyPath">The name of the property including the path of properties nodes separated with <code>/</code>.</param>
        /// <param name="defaultValue">Value that is returned if the property could not be found or had an invalid value.</param>
        /// <exception cref="ArgumentNullException">if either of the parameter <paramref name="objectStore"/>, <paramref name="propertiesNode"/> or <paramref name="propertyPath"/> is <code>null</code>.</exception>
        /// <exception cref="ArgumentException">if the specified parameter <paramref name="propertyPath"/> is an empty string.</exception>
        public PropertyValue(IObjectStore objectStore, IPropertiesNode propertiesNode, string propertyPath, T defaultValue) : this(objectStore, propertiesNode,
            propertyPath, defaultValue, true)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue{T}"/> class.
        /// </summary>
        /// <param name="objectStore">Object store.</param>
        /// <param name="propertiesNode">Properties node.</param>
        /// <param name="propertyPath">Property path.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <param name="doErrorCheck">If set to <c>true</c> do error check.</param>
        /// <exception cref="System.ArgumentNullException">if either of the parameter <paramref name="objectStore"/>, <paramref name="propertiesNode"/> or <paramref name="propertyPath"/> is <code>null</code>.</exception>
        /// <exception cref="ArgumentException">if the specified parameter <paramref name="propertyPath"/> is an empty string.</exception>
        protected PropertyValue(IObjectStore objectStore, IPropertiesNode propertiesNode, string propertyPath, T defaultValue, bool doErrorCheck)
        {
            if (objectStore == null)
                throw new ArgumentNullException("objectStore");
            if (propertiesNode == null)
                throw new ArgumentNullException("propertiesNode");
            // ArgumentNullException derives from ArgumentException, so rejecting an empty path
            // this way still matches the documented ArgumentException.
            if (string.IsNullOrEmpty(propertyPath))
                throw new ArgumentNullException("propertyPath");

            ObjectStore = objectStore;
            PropertiesNode = propertiesNode;
            PropertyPath = propertyPath;
            DefaultValue = defaultValue;
            // Derived classes pass false when their own check needs fields they assign after this
            // constructor returns.
            if (doErrorCheck)
            {
                DoErrorCheck();
            }
        }


        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ValueChanged event.
        /// </summary>
        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// Gets a string that represents the properties default value.
        /// </summary>
        /// <value>
        /// A string that represents the default value.
        /// </value>
        public string DefaultTextValue
        {
            get
            {
                // Invariant culture keeps the text independent of the user's locale. For example,
                // a double 1.5 always gives "1.5".
                return DefaultValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the default value of the properties node.
        /// </summary>
        /// <value>The default value of the properties node.</value>
        public T DefaultValue { get; private set; }

        /// <summary>
        /// Gets a string containing a description for the properties node.
        /// </summary>
        public string Description
        {
            get
            {
                if (PropertyDescription == null)
                    return string.Empty;

                return PropertyDescription.Description;
            }
        }

        /// <summary>
        /// Gets or sets a string validation error.
        /// </summary>
        /// <value>A string containing the error. Returns string.Empty if there is no error.</value>
        public string Error
        {
            get
            {
                return error;
            }

            set
            {
                // Assigning the same string raises nothing. Going from null to empty counts as a
                // change: it raises Error but not HasError.
                if (value != error)
                {
                    // Captured before the assignment so that HasError is raised only when the
                    // error state actually flips.
                    var oldErrorValue = !string.IsNullOrEmpty(error);
                    error = value;
                    FirePropertyChanged(new[] { "Error" });
                    if(HasError != oldErrorValue)
                        FirePropertyChanged(new[] { "HasError" });
                }
            }
        }

        /// <summary>
        /// Returns a value indicating whether the client has an error.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the client has an error; otherwise, <c>false</c> .
        /// </value>
        public bool HasError
        {
            get
            {
                return !string.IsNullOrEmpty(error);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                if (PropertyDescription == null)
                    return string.Empty;

                return PropertyDescription.DefaultName();
            }
        }

        /// <summary>
        /// Gets or sets the data item's text value as a <see cref="string"/>.
        /// </summary>
        /// <value>
        /// The data item's value as a <see cref="string"/>.
        /// </value>
        public string TextValue
        {
            get
            {
                // A missing property or a null stored value shows the default text.
                if (PropertyDescription == null || PropertyDescription.Value == null)
                    return DefaultTextValue;

                // The stored value must implement IConvertible, otherwise the cast throws
                // InvalidCastException.
                return ((IConvertible)PropertyDescription.Value).ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                // Unchanged text skips the store write and all notifications.
                if (TextValue.Equals(value))
                    return;

                // Captured before writing so that Value is raised only when the converted value
                // differs.
                var oldValue = Value;

                SetPropertyValue(value);
                ValueHasChanged = true;
                // This runs before the notifications so that listeners see the updated Error
                // together with the new text.
                DoErrorCheck();

                FirePropertyChanged(new[] { "TextValue" });
                // Value falls back to DefaultValue while an error exists, so invalid text can
                // still change Value.
                if (!oldValue.Equals(Value))
                    FirePropertyChanged(new[] { "Value" });
            }
        }

        /// <summary>
        /// Gets or sets the data item's unit value as a <see cref="string"/>.  
        /// </summary>
        /// <value>
        /// The data item's unit value as a <see cref="string"/>.
        /// </value>
        public string Unit
		{
            get
            {
                if (PropertyDescription == null)
                    return unit;

                return PropertyDescription.Unit ?? unit;
            }

            set
            {
                unit = value;
            }
		}

        /// <summary>
        /// Gets the value of the data item.
        /// </summary>
        /// <value>The value of the data item.</value>
        public virtual T Value
        {
            get
            {
                // While the stored value cannot be converted, the default is returned instead of
                // letting ConvertValue throw.
                if (PropertyDescription == null || HasError)
                    return DefaultValue;

                return ConvertValue(PropertyDescription.Value);
            }
            set { TextValue = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets a value indicating whether the value was written through this object.
        /// </summary>
        public bool ValueHasChanged { get; private set; }

        /// <summary>
        /// Gets the object store that loaded the property's properties nodes-
        /// </summary>
        protected IObjectStore ObjectStore { get; private set; }

        /// <summary>
        /// Gets the properties node that is parent of the properties node that contains the property described by <see cref="PropertyPath"/>.
        /// </summary>
        protected IPropertiesNode PropertiesNode { get; private set; }

        /// <summary>
        /// Gets the property description.
        /// </summary>
        /// <value>The property description.</value>
        protected IPropertyDescription PropertyDescription
        {
            get
            {
                // The description is looked up only until it is found. SetPropertyDescription
                // assigns the field before it calls DoErrorCheck, so the nested read inside that
                // check does not recurse.
                if (propertyDescription == null && PropertiesNode.ContainsProperty(PropertyPath))
                    SetPropertyDescription(PropertiesNode.GetProperty(PropertyPath));

                return propertyDescription;
            }
        }

        /// <summary>
        /// Gets the name of the property including the path of properties nodes separated with <code>/</code>.
        /// </summary>
        /// <value>The name of the property including the path of properties nodes separated with <code>/</code>.</value>
        protected string PropertyPath { get; private set; }

        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified column name.
        /// </summary>
        /// <value></value>
        public string this[string columnName]
        {
            // Every column reports the same single error, because the object holds one value.
            get { return Error; }
        }

        /// <summary>
        /// Call this to fire a <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="names">The name or the names of the property that changed.</param>
        public void FirePropertyChanged(params string[] names)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave a null reference.
            var handler = PropertyChanged;
            if (handler == null)
                return;

            foreach (var name in names)
                handler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Converts the given value to <code>T</code>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>
        /// <seealso cref="value"/> converted to <code>T</code>
        /// </returns>
        protected virtual T ConvertValue(object value)
        {
            // Invariant culture matches the way TextValue is formatted, so converting text back
            // does not depend on locale.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks if the underlying property has acceptable value.
        /// </summary>
        protected virtual void DoErrorCheck()
        {
            try
            {
                // Only convertibility is tested and the result is discarded. Any exception counts
                // as a type error.
                ConvertValue(TextValue);
            }
            catch (Exception)
            {
                Error = "PropertyValue_InvalidType";
                return;
            }

            Error = string.Empty;
        }

        /// <summary>
        /// Called when property changed.
        /// </summary>
        /// <param name="eventSender">The event sender.</param>
        /// <param name="eventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyDescriptionPropertyChanged(object eventSender, PropertyChangedEventArgs eventArgs)
        {
            // Other description changes, such as name or unit, are not forwarded.
            if (eventArgs.PropertyName == "Value")
            {
                DoErrorCheck();
                FirePropertyChanged(new[] { "TextValue", "Value" });
            }
        }

        /// <summary>
        /// Sets the property description.
        /// </summary>
        /// <param name="newPropertyDescription">The new property description.</param>
        protected virtual void SetPropertyDescription(IPropertyDescription newPropertyDescription)
        {
            propertyDescription = newPropertyDescription;
            // This is only called while no description is held, so there is no earlier
            // subscription to remove.
            newPropertyDescription.PropertyChanged += OnPropertyDescriptionPropertyChanged;
            DoErrorCheck();
        }

        /// <summary>
        /// Sets the property value to the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value.</param>
        protected virtual void SetPropertyValue(IConvertible value)
        {
            // Writes are dropped silently while the solution is not open. The TextValue setter
            // still re-checks and raises its notifications afterwards.
            if (!ObjectStore.Solution.IsOpen) // test solution is currently loading
                return;

            // The transaction returned here is the one that is committed or rolled back below.
            var newTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("SetPropertyValue");
            try
            {
                if (PropertyDescription == null)
                {
                    // A missing property is created with the value. Passing it through
                    // SetPropertyDescription also subscribes to it and validates it.
                    SetPropertyDescription(PropertiesNode.CreateProperty(PropertyPath, value));
                }
                else
                {
                    // The handler is detached during the write so the description's own Value
                    // notification does not re-enter DoErrorCheck and raise duplicate events. The
                    // TextValue setter raises them itself.
                    PropertyDescription.PropertyChanged -= OnPropertyDescriptionPropertyChanged;
                    PropertyDescription.Value = value;
                    PropertyDescription.PropertyChanged += OnPropertyDescriptionPropertyChanged;
                }

                ObjectStore.CurrentTransactionDomain.CommitTransaction(newTransaction);
            }
            catch (Exception)
            {
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(newTransaction);
                // Rethrowing with a bare throw keeps the original stack trace after the rollback.
                throw;
            }
        }
    }
}
