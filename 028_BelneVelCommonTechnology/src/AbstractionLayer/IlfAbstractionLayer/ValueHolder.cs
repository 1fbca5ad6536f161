/*
 * Base wrapper for inline form elements that hold a typed value, and the source of their
 * ElementChanged event. On construction it uses reflection to replace the wrapped element's
 * OnChanged callback with OnChangedSubstitute and keeps the previous callback. When the element
 * reports a change, the substitute calls that previous callback first and then raises
 * ElementChanged with the old and new values. Value and DisabledHelpTextKey pass through to the
 * wrapped element, and Disable, Enable, Show and Hide set the enabled and visible flags of the
 * Element base, along with the help text.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.EventArgs;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.InlineFormGeneration;
using System;
using System.Linq;
using System.Reflection;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class ValueHolder<T> : Element,IValueHolder<T>
    {
        private readonly ChangingChildBase<T> internalElement;
        private Action<ChildBase, T, T> originalCallback;

        public ValueHolder(ChangingChildBase<T> internalElement) : base(internalElement)
        {
            this.internalElement = internalElement;
            // Runs after internalElement is assigned and hooks the element once per wrapper;
            // wrapping the same element again puts the second substitute in front, with the first
            // as its originalCallback.
            OnChanged = OnChangedSubstitute;
        }

        public event EventHandler<ElementChangedEventArgs<T>> ElementChanged;

        public string DisabledHelpTextKey
        {
            get
            {
                return internalElement.DisabledHelpTextKey;
            }

            set
            {
                internalElement.DisabledHelpTextKey = value;
            }
        }
        public T Value
        {
            get
            {
                return internalElement.Value;
            }
            set
            {
                internalElement.Value = value;
            }
        }

        /// <summary>
        /// Set-only: assigning it swaps callbacks on the element from the Element base's
        /// InternalElement instead of storing a value.
        /// </summary>
        private Action<ChildBase, T, T> OnChanged 
        {
            set
            {
                var changedProperty = typeof(ChangingChildBase<T>)
                    .GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(mi => mi.Name == "OnChanged");

                // If no OnChanged property is found, nothing is replaced and ElementChanged never
                // fires.
                if (changedProperty != default(PropertyInfo))
                {
                    originalCallback = changedProperty.GetValue(this.InternalElement) as Action<ChildBase, T, T>;
                    changedProperty.SetValue(this.InternalElement, value);
                }
            }
        }

        public void Disable(string disabledHelpTextKey)
        {
            IsEnabled = false;
            DisabledHelpTextKey = disabledHelpTextKey;
        }

        /// <summary>
        /// The value is written after disabling, so it is set while the element is already disabled
        /// and carries the help text key.
        /// </summary>
        public void Disable(string disabledHelpTextKey, T value)
        {
            Disable(disabledHelpTextKey);
            Value = value;
        }

        public void Enable()
        {
            IsEnabled = true;
            // Enabling clears the help text key to an empty string, not null.
            DisabledHelpTextKey = string.Empty;
        }

        public void Show()
        {
            IsVisible = true;
        }

        public void Hide()
        {
            IsVisible = false;
        }

        private void OnChangedSubstitute(ChildBase childBase, T oldValue, T newValue)
        {
            // The original callback runs before subscribers, so the wrapped element's own reaction
            // comes first; both receive the same old and new values.
            if (originalCallback != null)
            {
                originalCallback(childBase, oldValue, newValue);
            }
            
            if (ElementChanged != null)
            {
                this.ElementChanged(this, new ElementChangedEventArgs<T>() 
                {
                    Element = this,
                    NewValue = newValue,
                    OldValue = oldValue
                });
            }
        }
    }
}
