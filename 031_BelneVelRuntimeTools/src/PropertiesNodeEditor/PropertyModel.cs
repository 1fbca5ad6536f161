/*
 * Wraps one property description for editing in a tree view. The runtime type of the value seen at
 * construction picks a TypeDescriptor converter, which then drives both string display and
 * parsing. When the initial value is null there is no converter: the property is read-only and is
 * displayed with Convert.ToString. ReadOnly is also true when the converter cannot convert from
 * string. Setting StringValue parses the text and writes the result through Value to the
 * underlying property, and input is ignored when no suitable converter exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Common.ViewModel;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.PropertiesNodeEditor
{
    public class PropertyModel : PropertyChangedNotifier
    {
        private readonly PropertiesNodeModel parent;
        private readonly BelneVel.Atoms.IPropertyDescription property;

        private readonly Type valueType;
        private readonly TypeConverter converter;

        public PropertyModel(
            BelneVel.RuntimeTools.PropertiesNodeEditor.PropertiesNodeModel parent,
            BelneVel.Atoms.IPropertyDescription property)
        {
            this.parent = parent;
            this.property = property;
            // The converter is chosen once here, so a later value of another type is still
            // formatted and parsed with it.
            if (property.Value != null)
            {
                this.valueType = property.Value.GetType();
                this.converter = TypeDescriptor.GetConverter(valueType);
            }
        }

        public bool ReadOnly => converter == null || !converter.CanConvertFrom(typeof(string));

        public BelneVel.RuntimeTools.PropertiesNodeEditor.PropertiesNodeModel Parent => this.parent;

        public BelneVel.Atoms.IPropertyDescription Property => this.property;

        public string Name => this.property.DefaultName();

        #region Commands

        private RelayCommand removePropertyCommand;

        public ICommand RemovePropertyCommand => removePropertyCommand ?? (removePropertyCommand = new RelayCommand(RemoveProperty));

        /// <summary>
        /// Removes the property inside an OsTrans scope, calling EndUpdate before disposal; the
        /// parent's lists still hold this model.
        /// </summary>
        private void RemoveProperty(object obj)
        {
            using (var trans = new BelneVel.AtomsServices.OsTrans(this.property))
            {
                this.property.Remove();
                trans.EndUpdate();
            }
        }
        #endregion

        public object Value
        {
            get { return this.property.Value; }
            set { this.property.Value = value; }
        }

        public string StringValue
        {
            get
            {
                // A null value gives an empty string from Convert.ToString.
                if (converter != null)
                {
                    return this.converter.ConvertToString(Value);
                }
                else
                {
                    return Convert.ToString(Value);
                }
            }
            set
            {
                // ConvertFromString throws on text the converter cannot parse, e.g. "abc" for an
                // Int32 value.
                if (converter != null && this.converter.CanConvertFrom(typeof(string)))
                {
                    Value = this.converter.ConvertFromString(value);
                }
            }
        }
    }
}
