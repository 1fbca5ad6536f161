using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Wrapper class for <see cref="IExecuteCommandStatement"/> objects.
    /// </summary>
    public class ExecuteCommandStatementWrapper : Wrapper<IExecuteCommandStatement>, ICustomTypeDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteCommandStatementWrapper"/> class.
        /// </summary>
        /// <param name="originalObject">Object to be wrapped.</param>
        public ExecuteCommandStatementWrapper(IExecuteCommandStatement originalObject)
            : base(originalObject)
        {
        }

        /// <summary>
        /// Returns a collection of custom attributes for this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.AttributeCollection" /> containing the attributes
        /// for this object.
        /// </returns>
        public AttributeCollection GetAttributes()
        {
            // Passing true skips this type's own ICustomTypeDescriptor, so standard reflection
            // runs instead of calling back into these methods. The same holds for every delegating
            // member below.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Returns the class name of this instance of a component.
        /// </summary>
        /// <returns>
        /// The class name of the object, or null if the class does not have a name.
        /// </returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Returns the name of this instance of a component.
        /// </summary>
        /// <returns>
        /// The name of the object, or null if the object does not have a name.
        /// </returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Returns a type converter for this instance of a component.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.TypeConverter" /> that is the converter for this
        /// object, or null if there is no <see cref="T:System.ComponentModel.TypeConverter" /> for
        /// this object.
        /// </returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Returns the default event for this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.EventDescriptor" /> that represents the default
        /// event for this object, or null if this object does not have events.
        /// </returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns the default property for this instance of a component.
        /// </summary>
        /// <returns>
        /// A  <see cref="T:System.ComponentModel.PropertyDescriptor" /> that represents the default
        /// property for this object, or null if this object does not have properties.
        /// </returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Returns an editor of the specified type for this instance of a component.
        /// </summary>
        /// <param name="editorBaseType">A <see cref="T:System.Type" /> that represents the editor for this object.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> of the specified type that is the editor for this
        /// object, or null if the editor cannot be found.
        /// </returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Returns the events for this instance of a component using the specified attribute array as
        /// a filter.
        /// </summary>
        /// <param name="attributes">
        /// An array of type <see cref="T:System.Attribute" /> that is used as a filter.
        /// </param>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.EventDescriptorCollection" /> that represents the
        /// filtered events for this component instance.
        /// </returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Returns the events for this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.EventDescriptorCollection" /> that represents the
        /// events for this component instance.
        /// </returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Returns the properties for this instance of a component using the attribute array as a
        /// filter.
        /// </summary>
        /// <param name="attributes">
        /// An array of type <see cref="T:System.Attribute" /> that is used as a filter.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection" /> that represents the
        /// filtered properties for this component instance.
        /// </returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored; the grid always gets the name and every parameter.
            return this.GetProperties();
        }

        /// <summary>
        /// Returns the properties for this instance of a component.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection" /> that represents the
        /// properties for this component instance.
        /// </returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // The name descriptor is added first so that it comes before the parameters in the
            // grid.
            var properties = new PropertyDescriptorCollection(null);

            var statement = this.OriginalObject;

            // Maps each declared parameter to the index of the call value that targets it, or to
            // -1 when the call gives none.
            var slots = new Dictionary<Syritia.ObjectStore.DomainObjects.IDomainProperty, int>();

            // Reads and writes the command's DisplayName, so a rename here renames the command
            // itself, not only this statement.
            var namePropertyDescriptor =
                new PropertyDescriptor<string>(
                    this.GetName,
                    this.SetName,
                    "Name",
                    "Details",
                        "The displayed name of this object. The user can change this name in order to better identify the object. If this value is not set, the system name of the object will be returned.",
                    this.GetType());

            properties.Add(namePropertyDescriptor);

            //// Fill dictionary with indices == -1
            // ReSharper disable LoopCanBeConvertedToQuery
            foreach (IParameterDescription each in statement.Command.Parameters)
            {
                // A parameter declared twice makes Add throw ArgumentException.
                slots.Add(each.Parameter, -1);
            }

            // ReSharper restore LoopCanBeConvertedToQuery

            //// Search for real values
            for (int i = 0; i < statement.Parameters.Count; i++)
            {
                // When two call values target the same parameter, the later index wins. Example:
                // declared A, B, C with call values [C, A] gives A=1, B=-1, C=0.
                if (slots.ContainsKey(statement.Parameters[i].Target))
                {
                    slots[statement.Parameters[i].Target] = i;
                }
            }

            //// Create descriptors
            for (int i = 0; i < slots.Count; i++)
            {
                // Descriptor i pairs the i-th declared parameter with the i-th slot, so the
                // example above yields (0, 1), (1, -1), (2, 0). This pairing holds while the
                // dictionary enumerates keys in insertion order.
                properties.Add(
                    new CallParameterCollectionPropertyDescriptor(
                        statement.Command.Parameters,
                        statement.Parameters,
                        i,
                        slots.ElementAt(i).Value,
                        "Command call parameter",
                        "Parameter"));
            }

            return properties;
        }

        /// <summary>
        /// Returns an object that contains the property described by the specified property
        /// descriptor.
        /// </summary>
        /// <param name="pd">
        /// A <see cref="T:System.ComponentModel.PropertyDescriptor" /> that represents the property
        /// whose owner is to be found.
        /// </param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the owner of the specified property.
        /// </returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor receives this wrapper itself as its component, not the wrapped
            // statement.
            return this;
        }

        /// <summary>
        /// Returns the name to be displayed for the task.
        /// </summary>
        /// <returns>The name of the command to be displayed.</returns>
        private string GetName()
        {
            return this.OriginalObject.Command.DisplayName;
        }

        /// <summary>
        /// Sets the name to be displayed for the task.
        /// </summary>
        /// <param name="value">The displayed name to be set.</param>
        private void SetName(string value)
        {
            this.OriginalObject.Command.DisplayName = value;
        }
    }
}
