using System;

namespace BelneVel.Krl2.Annotations
{
    /// <summary>
    /// Indicates that the method raises <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/>
    /// for the property named by its argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}
