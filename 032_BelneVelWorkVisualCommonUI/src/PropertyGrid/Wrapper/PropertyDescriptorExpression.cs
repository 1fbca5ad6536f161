/*
 * Describes one editable "Value" row that shows and edits a profile node's expression string as a
 * typed value. PropertyType follows the parameter's value type, with bool swapped for BoolEnum.
 * The constructor picks a matching converter once: TypeConverterBoolEnum for BoolEnum,
 * TypeConverterDouble for double, and none otherwise. GetValue and SetValue convert through that
 * converter, or pass the string through when there is none.
 */
using Syritia.ObjectStore.Model;
using System;
using System.ComponentModel;
using BelneVel.Atoms.Actions;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class PropertyDescriptorExpression : PropertyDescriptor
    {
        private readonly IProfileNode profileNode;
        private readonly TypeConverter converter;

        public PropertyDescriptorExpression (IProfileNode profileNode) : base("Value", null)
        {
            this.profileNode=profileNode;

            // The type is read once here, so a later change of the parameter's value type does not
            // change the converter.
            Type t = GetPropertyType();

            if (t == typeof(TypeConverterBoolEnum.BoolEnum))
            {
                converter = new TypeConverterBoolEnum();
            }
            else if (t == typeof(double))
            {
                converter = new TypeConverterDouble();
            }
        }

        private Type GetPropertyType()
        {
            return PropertyType;
        }

        #region Attribute handlers

        public override string Category => "Parameters";

        #endregion

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType => profileNode.GetType();

        public override object GetValue(object component)
        {
            // For a bool parameter the expression "True" is returned as BoolEnum.TRUE; without a
            // converter the raw string is returned.
            return converter != null ? converter.ConvertFrom(profileNode.Expression) : profileNode.Expression;
        }

        public override bool IsReadOnly => false;

        /// <summary>
        /// Gets the Type which is used to represent the expression in the properties management window.
        /// Overheads like bool are represented by Enumerations in order to get a comfortable
        /// dropdown menu in the properties management window.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                Type t = profileNode.ParameterProfile.Target.Parameter.ValueType;

                if (t == typeof(bool))
                {
                    return typeof(TypeConverterBoolEnum.BoolEnum);
                }
                return t;
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            // In the other direction, BoolEnum.FALSE is stored as "False"; types without a
            // converter go through Convert.ToString.
            profileNode.Expression = converter != null ? (string)converter.ConvertTo(value, typeof(string)) : Convert.ToString(value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override string Description => "The value of this profile node.";
    }
}
