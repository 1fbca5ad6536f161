using System;

namespace LanviTix.SafetyConfiguration.UI
{
    /// <summary>
    /// Marks a method that raises <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/>
    /// for the property named by its argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
