using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ProjectTemplatesHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    /// <summary>
    /// Contains the information about the project to start with (configuration)
    /// </summary>
    [XmlRoot("ProjectTemplate")]
    public class ProjectTemplateDescription : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Actions that will be executed when the project is created from the template
        /// </summary>
        [XmlArrayItem(typeof(AddCatalogAction))]
        [XmlArrayItem(typeof(AddObjectFromCatalogAction))]
        [XmlArrayItem(typeof(StartWizard))]
        public Action[] Actions
        {
            // Never returns null. A missing Actions element reads as an empty array, which is
            // created once and cached.
            get => actions ?? (actions = new Action[0]);
            set => actions = value;
        }

        /// <summary>
        /// Project name that will be used as DisplayName for the project
        /// </summary>
        [XmlAttribute]
        public string DisplayName { get; set; }

        /// <summary>
        /// Project resources
        /// </summary>
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Project image
        /// </summary>
        [XmlAttribute]
        public string Image { get; set; }

        /// <summary>
        /// Order in list
        /// </summary>
        [XmlAttribute]
        public int Order { get; set; }

        /// <summary>
        /// Initial Project
        /// </summary>
        [XmlAttribute]
        public string InitialProjectFile
        {
            get
            {
                return initialProjectFile;
            }
            //set method for path transformation
            set
            {
                initialProjectFile = value;

                // A null or empty value is stored unchanged.
                if (string.IsNullOrEmpty(initialProjectFile))
                {
                    return;
                }
                else
                {
                    // Only the first relative value is resolved against this assembly's directory,
                    // e.g. "T\a.prj" under C:\App becomes C:\App\T\a.prj. Later relative values
                    // are stored as given.
                    if (!Path.IsPathRooted(InitialProjectFile) && !isPathTransformed)
                    {
                        isPathTransformed = true;
                        initialProjectFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), initialProjectFile);
                    }
                }
            }
        }

        /// <summary>
        /// Project name for displaying in the projects list
        /// </summary>
        [XmlIgnore]
        public string ProjectName { get; set; }

        //Actions array
        private Action[] actions;

        //Field for initialProjectFile[XmlAttribute]
        private string initialProjectFile;

        //Fall for execution of the configuration file transformation only once
        private bool isPathTransformed;
    }
}
