using System;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// Decorates a ViewModel class with the attribute that specifies the IOptionsPage that renders the ViewModel.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewAttribute : Attribute
    {
        readonly Type viewType;

        /// <summary>
        /// Stores the type as given; a null or unrelated type is not rejected here.
        /// </summary>
        public ViewAttribute(Type viewType)
        {
            this.viewType = viewType;
        }

        public Type ViewType
        {
            get
            {
                return viewType;
            }
        }
    }
}
