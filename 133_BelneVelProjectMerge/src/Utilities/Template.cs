namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    /// <summary>
    /// A Template that binds a Type with its DataTemplate.
    /// </summary>
    [ComVisible(false)]
    public class Template : DependencyObject
    {
        /// <summary>
        /// The DataTemplate property
        /// </summary>
        public static readonly DependencyProperty DataTemplateProperty =
            DependencyProperty.Register("DataTemplate", typeof(DataTemplate), typeof(Template));

        /// <summary>
        /// The Type property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(Type), typeof(Template));

        /// <summary>
        /// Gets or sets the data template.
        /// </summary>
        /// <value>The data template.</value>
        public DataTemplate DataTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(DataTemplateProperty);
            }

            set
            {
                this.SetValue(DataTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        /// <value>The type.</value>
        public Type Type
        {
            get
            {
                return (Type)this.GetValue(TypeProperty);
            }

            set
            {
                this.SetValue(TypeProperty, value);
            }
        }
    }
}
