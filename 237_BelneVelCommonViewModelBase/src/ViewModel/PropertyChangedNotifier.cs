using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;
using BelneVel.Common.Attributes;

namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// Base of the bindable objects: raises <see cref="PropertyChanged"/> for a property and, in classes
    /// marked with <see cref="UsesAutoNotifyAttribute"/>, for every property depending on it
    /// (<see cref="PropertyDependsOnAttribute"/>).
    /// </summary>
    public abstract class PropertyChangedNotifier : INotifyPropertyChanged
    {
        private readonly int ownerThreadId = Thread.CurrentThread.ManagedThreadId;
        private readonly SynchronizationContext ownerContext = SynchronizationContext.Current;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Switches off the check that notifications are raised on the thread that created the object
        /// (for hosts without a UI thread).
        /// </summary>
        public static bool SkipVerifyAccess { get; set; }

        /// <summary>True if this class is marked with <see cref="UsesAutoNotifyAttribute"/>.</summary>
        protected bool UsesAutoNotify
        {
            get { return PropertyDependencies.UsesAutoNotify(this.GetType()); }
        }

        public void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.InternalFirePropertyChanged(propertyName);
        }

        public void FirePropertyChanged(string propertyName, params string[] morePropertyNames)
        {
            this.InternalFirePropertyChanged(propertyName);
            foreach (var name in morePropertyNames)
            {
                this.InternalFirePropertyChanged(name);
            }
        }

        public virtual void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            this.InternalFirePropertyChanged(GetPropertyName(property));
        }

        /// <summary>
        /// Raises the notification and asks the commands to query their CanExecute again.
        /// </summary>
        public void FirePropertyChangedWithCommandRequery<TProperty>(Expression<Func<TProperty>> property)
        {
            this.FirePropertyChanged(property);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Raises the notifications later on the thread that created this object (after the current
        /// change has finished); at once if that thread has no synchronization context.
        /// </summary>
        protected void DelayedFirePropertyChanged(params string[] propertyNames)
        {
            if (this.ownerContext == null)
            {
                foreach (var name in propertyNames)
                {
                    this.InternalFirePropertyChanged(name);
                }
                return;
            }

            this.ownerContext.Post(state =>
            {
                foreach (var name in propertyNames)
                {
                    this.InternalFirePropertyChanged(name);
                }
            }, null);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property and its dependent properties.
        /// </summary>
        protected virtual void InternalFirePropertyChanged(string propertyName)
        {
            this.VerifyAccess();
            var handler = this.PropertyChanged;
            if (handler == null)
            {
                return;
            }

            foreach (var name in PropertyDependencies.WithDependents(this.GetType(), propertyName))
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        internal static string GetPropertyName<TProperty>(Expression<Func<TProperty>> property)
        {
            var member = property.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property, e.g. () => this.Name.", "property");
            }
            return member.Member.Name;
        }

        [Conditional("DEBUG")]
        private void VerifyAccess()
        {
            if (!SkipVerifyAccess && Thread.CurrentThread.ManagedThreadId != this.ownerThreadId)
            {
                Debug.Fail(this.GetType().Name + ": property change raised on another thread than the owner thread.");
            }
        }
    }
}
