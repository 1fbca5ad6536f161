/*
 * Shows one entry of a parameter-description list as an editable grid row whose value is kept in a
 * matching call-parameter list. The description at parameterDescriptionListIndex supplies the
 * name, display name and value type. callParameterIndex says which call parameter holds the value,
 * or is -1 when none exists yet. Until one exists, reads fall back to the description's own
 * parameter value. The first write creates the call parameter through a command, and every write
 * sets WVPropertyGridStatics.Changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CallParameterCollectionPropertyDescriptor : PropertyDescriptor
    {
        readonly IDomainObjectList<ICallParameter> callParameterList;
        readonly string category;
        readonly string description;
        readonly IDomainObjectList<IParameterDescription> parameterDescriptionList;
        readonly int parameterDescriptionListIndex = -1;
        /// <summary>
        /// This field is not readonly because SetValue moves it from -1 to the new entry's position
        /// the first time a value is stored.
        /// </summary>
        int callParameterIndex = -1;

        /// <summary>
        /// The base name is "#" plus the description index, such as "#2", but the Name override
        /// below returns the description's Name instead.
        /// </summary>
        public CallParameterCollectionPropertyDescriptor(
            IDomainObjectList<IParameterDescription> parameterDescriptionList,
            IDomainObjectList<ICallParameter> callParameterList,
            int parameterDescriptionListIndex,
            int parameterIndex,
            string description,
            string category)
            : base("#" + parameterDescriptionListIndex, null)
        {
            this.parameterDescriptionList = parameterDescriptionList;
            this.callParameterList = callParameterList;
            this.parameterDescriptionListIndex = parameterDescriptionListIndex;
            callParameterIndex = parameterIndex;
            this.description = description;
            this.category = category;
        }

        public override AttributeCollection Attributes
        {
            // Returns an empty collection, so no attributes such as Browsable or ReadOnly apply to
            // this row.
            get { return new AttributeCollection(null); }
        }

        public override string Category
        {
            get { return category; }
        }

        public override Type ComponentType
        {
            get { return callParameterList.GetType(); }
        }

        public override string Description
        {
            get { return description; }
        }

        public override string DisplayName
        {
            get { return parameterDescriptionList[parameterDescriptionListIndex].DisplayName; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override string Name
        {
            get { return parameterDescriptionList[parameterDescriptionListIndex].Name; }
        }

        public override Type PropertyType
        {
            get
            {
                return
                    parameterDescriptionList[parameterDescriptionListIndex].Parameter.ValueType;
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public override object GetValue(object component)
        {
            // A value of -1 means no call parameter exists yet for this description, so the
            // description's own parameter value is shown.
            if (callParameterIndex != -1)
            {
                return callParameterList[callParameterIndex].Value.Value;
            }
            return parameterDescriptionList[parameterDescriptionListIndex].Parameter.Value;
        }

        public override void ResetValue(object component)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public override void SetValue(object component, object value)
        {
            if (callParameterIndex == -1)
            {
                // The index is set to the list's current count, one past the last entry, before
                // the command runs; with three call parameters it becomes 3.
                callParameterIndex = callParameterList.Count;
                var command = new CreateCallParameterCommand(WVPropertyGridStatics.ObjectStore)
                {
                    TargetValueType = new TargetValueType(value),
                    CallParameterList = callParameterList,
                    ParameterDescriptionList = parameterDescriptionList,
                    ParameterDescriptionListIndex = parameterDescriptionListIndex
                };
                command.Execute();
            }
            else
            {
                callParameterList[callParameterIndex].Value = new TargetValueType(value);
            }
            // This line runs after both branches, so any stored value, whether new or updated,
            // marks the grid's data as changed.
            WVPropertyGridStatics.Changes = true;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
    }
}
