/*
 * Stores a typed field value and turns string-based change events into typed notifications.
 * Assigning Value directly only stores the value and asks the generator to refresh the form.
 * OnChangedCore converts the old and new strings, stores the new value, then runs OnChanged, then
 * each registered callback, and finally notifies the generator. Derived fields supply the
 * string-to-T conversion through Convert.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public abstract class ChangingChildBase<T> : ChildBase
    {
        private T value;

        /// <summary>
        /// Extra listeners beyond OnChanged. They run in the order they were registered.
        /// </summary>
        private List<Action<ChildBase, T, T>> callbacks;

        protected ChangingChildBase(Action<ChildBase, T, T> onChanged, InlineFormGenerator generator, ResourceProvider resources)
            : base(generator, resources)
        {
            this.callbacks = new List<Action<ChildBase, T, T>>();
            this.OnChanged = onChanged;
        }

        public string DisabledHelpTextKey { get; set; }

        public T Value
        {
            get { return this.value; }

            set
            {
                // An assignment that compares equal to the stored value returns here, so it
                // triggers no form refresh.
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                this.Generator.RefreshInlineForm();
            }
        }

        internal Action<ChildBase, T, T> OnChanged { get; set; }

        /// <summary>
        /// Null is ignored. The same delegate can be added twice, and then it runs once per copy.
        /// </summary>
        public void RegisterCallback(Action<ChildBase, T, T> callback)
        {
            if (callback != null)
            {
                this.callbacks.Add(callback);
            }
        }

        /// <summary>
        /// List.Remove takes out only the first matching copy of a delegate that was registered
        /// more than once.
        /// </summary>
        public void UnRegisterCallback(Action<ChildBase, T, T> callback)
        {
            if (callback != null && this.callbacks.Contains(callback))
            {
                this.callbacks.Remove(callback);
            }
        }

        internal override void OnChangedCore(string oldValue, string newValue)
        {
            base.OnChangedCore(oldValue, newValue);
            // Both strings go through Convert, so both must parse. If Convert throws, nothing has
            // been stored or notified yet.
            var newT = this.Convert(newValue);
            var oldT = this.Convert(oldValue);
            // The comparison is on the converted values. For a bool field, "True" and "true" parse
            // equal, so nothing happens.
            if (EqualityComparer<T>.Default.Equals(oldT, newT))
            {
                return;
            }

            // This writes the field directly instead of going through Value, so no
            // RefreshInlineForm call is made on this path.
            this.value = newT;

            if (this.OnChanged != null)
            {
                this.OnChanged(
                    this,
                    oldT,
                    newT);
            }

            // The list is enumerated directly, so a callback must not register or unregister
            // callbacks on this field while it runs.
            foreach (var cb in this.callbacks)
            {
                cb(
                    this,
                    oldT,
                    newT);
            }

            this.Generator.NotifyChange(this);
        }

        protected abstract T Convert(string value);

        protected abstract bool IsEqual(T value1, T value2);
    }
}
