using System;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// Decorates an OptionsPage class with the attribute that specifies the IOptionsPageViewModel that should be rendered by the IOptionsPage.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewModelAttribute : Attribute
    {
        private readonly Type viewModelType;

        /// <summary>
        /// Stores the view model type as given; neither null nor a type lacking the expected
        /// interface is rejected here.
        /// </summary>
        public ViewModelAttribute(Type viewModelType)
        {
            this.viewModelType = viewModelType;
        }

        public Type ViewModelType
        {
            get
            {
                return viewModelType;
            }
        }
    }
}
