using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces
{
    using ProjectTemplatesHandling;

    /// <summary>
    /// Provides a manager to retrieve available project templates and create new projects from them.
    /// </summary>
    public interface IProjectTemplatesManager
    {
        #region Methods

        /// <summary>
        /// Searches in all known project template directories.
        /// </summary>
        /// <returns>A list of all available project templates, which were found in the
        /// project template directories.</returns>
        IList<ProjectTemplateDescription> GetAvailableTemplates();

        /// <summary>
        /// Creates a new project based on a given template.
        /// </summary>
        /// <param name="template">The template of which a new project should be created.</param>
        /// <param name="serviceProvider">Service provider containing parameters for template
        ///  creation.</param>
        void CreateProject(
            ProjectTemplateDescription template,
            IServiceProvider serviceProvider);

        /// <summary>
        /// Creates a new project based on a given template.
        /// </summary>
        /// <param name="template">The template of which a new project should be created.</param>
        void CreateProject(
            ProjectTemplateDescription template);
        #endregion
    }

}
