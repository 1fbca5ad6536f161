/*
 * Carries what is needed to register one template. The file key and templates folder are joined
 * into the registry path by TemplateRegistration. The constructor also creates an empty list of
 * file entries.
 */
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfo.Templates;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Templates
{
    public class TemplateInstallationMetadata
    {
        #region Properties

        public string FileKey
        {
            get;
            set;
        }

        public List<FileElementInfo> TemplatesFiles
        {
            get;
            private set;
        }

        public Template Template
        {
            get;
            private set;
        }

        public string TemplatesDirectory
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public TemplateInstallationMetadata(Template template)
        {
            TemplatesFiles = new List<FileElementInfo>();
            Template = template;
        }

        #endregion Constructor
    }
}
