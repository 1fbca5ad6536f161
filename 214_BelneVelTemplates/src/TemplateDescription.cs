/*
 * Plain data for one template as parsed from a .template file. CustomTemplateProvider filters on
 * TargetType as a regex and TargetVersion as a range, where empty means unrestricted, and turns
 * Files into template files.
 */
using System.Collections.Generic;

namespace BelneVel.Templates
{
    public class TemplateDescription
    {
        #region Public Properties

        public string Description { get; set; }

        public IList<TemplateFileDescription> Files { get; set; }

        public string DisplayName { get; set; }

        public string Category { get; set; }

        public string Icon { get; set; }

        public string TargetVersion { get; set; }

        public string TargetType { get; set; }

        #endregion
    }
}
