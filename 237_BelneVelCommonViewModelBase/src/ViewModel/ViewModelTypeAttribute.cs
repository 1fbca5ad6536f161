using System;

namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// Names the view model type (or a base type or interface of it) a view is designed for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ViewModelTypeAttribute : Attribute
    {
        public ViewModelTypeAttribute(Type viewModelType)
        {
            this.ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }
}
