using System.Collections.Generic;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Templates;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Class to pair a TemplateInstallationMetadata with the destination directory of the files
    /// </summary>
    public class TemplateActionDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateActionDefinition"/> class.
        /// </summary>
        internal TemplateActionDefinition()
        {
            // Maps each template file to the directory it is copied to; a file can be a key only
            // once.
            TemplateFiles = new Dictionary<FileElementInfo, string>();
        }

        /// <summary>
        /// Gets the Template.
        /// </summary>
        internal TemplateInstallationMetadata Template { get; set; }

        /// <summary>
        /// Gets the target files.
        /// </summary>
        internal Dictionary<FileElementInfo, string> TemplateFiles { get; private set; }

    }
}
