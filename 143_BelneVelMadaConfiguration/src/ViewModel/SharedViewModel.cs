using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Syritia.Components;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    ///     Base of the view models that live as components of the framework and reach its services through their site.
    /// </summary>
    public abstract class SharedViewModel : SyritiaComponent, INotifyPropertyChanged, IServiceProvider
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     The services of the component's site: the view models of the selected objects ask it.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return this.GetService(serviceType);
        }

        /// <summary>
        ///     Gets a service; a required service that no component offers throws.
        /// </summary>
        protected T GetService<T>(bool required) where T : class
        {
            return required ? GetServiceSafe<T>() : GetService<T>();
        }

        protected void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            FirePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
