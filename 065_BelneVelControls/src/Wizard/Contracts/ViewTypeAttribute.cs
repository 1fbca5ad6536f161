/*
 * Records a view Type for what it decorates; with no usage restriction declared, it fits any
 * target.
 */
namespace BelneVel.Controls.Wizard.Contracts
{
    using System;

    public class ViewTypeAttribute : Attribute
    {
        public ViewTypeAttribute(Type viewType)
        {
            this.ViewType = viewType;
        }

        public Type ViewType { get; set; }
    }
}
