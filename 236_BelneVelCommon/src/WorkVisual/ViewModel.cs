using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using BelneVel.Common.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Common.WorkVisual
{
    /// <summary>
    /// Base of the view models of dialogs: services of the host, resources, and change notification
    /// (with the dependent properties of <see cref="PropertyDependsOnAttribute"/>).
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        protected ViewModel(IServiceProvider serviceProvider)
            : this(serviceProvider, null)
        {
        }

        protected ViewModel(IServiceProvider serviceProvider, IIndexedResourceAccessor resources)
        {
            this.ServiceProvider = serviceProvider;
            this.Resources = resources;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IServiceProvider ServiceProvider { get; }

        public IIndexedResourceAccessor Resources { get; }

        /// <summary>
        /// Raises the notification; in debug builds the name is checked to be a property of this object.
        /// </summary>
        public void FirePropertyChanged(string propertyName)
        {
            this.VerifyPropertyName(propertyName);
            this.FirePropertyChangedWithoutVerify(propertyName);
        }

        public void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            this.FirePropertyChangedWithoutVerify(((MemberExpression)property.Body).Member.Name);
        }

        public void FirePropertyChangedWithoutVerify(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                foreach (var name in PropertyDependencies.WithDependents(this.GetType(), propertyName))
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        [Conditional("DEBUG")]
        private void VerifyPropertyName(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName) && TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                Debug.Fail("Invalid property name: " + propertyName);
            }
        }
    }
}
