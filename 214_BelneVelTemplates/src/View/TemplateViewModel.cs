namespace BelneVel.Templates.View
{
    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// One template in the template manager's list.
    /// </summary>
    public class TemplateViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateViewModel"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="translate">Translates the template's texts.</param>
        public TemplateViewModel(ITemplate template, System.Func<string, string> translate)
        {
            this.Template = template;
            this.DisplayName = translate == null ? template.DisplayName : translate(template.DisplayName);
            this.Description = translate == null ? template.Description : translate(template.Description);
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        public ITemplate Template { get; }

        /// <summary>
        /// Gets the translated name.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the translated description.
        /// </summary>
        public string Description { get; }
    }
}
