using System.Drawing;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// A template of the template box: what a drop creates (its type and, for templates read from
    /// the file system, the template folder), shown with its name and image in its group. It is the
    /// drag payload of the template box.
    /// </summary>
    public class VMTemplate
    {
        private readonly VMTemplateGroup group;

        private readonly Image displayImage;

        public VMTemplate(VMTemplateGroup group, VMTemplateTypes type, string displayName, Image displayImage, string templatePath)
        {
            this.group = group;
            Type = type;
            DisplayName = displayName;
            this.displayImage = displayImage;
            TemplatePath = templatePath;
        }

        public VMTemplateGroup Group
        {
            get { return group; }
        }

        public VMTemplateTypes Type { get; private set; }

        public string DisplayName { get; private set; }

        public Image DisplayImage
        {
            get { return displayImage; }
        }

        public string TemplatePath { get; private set; }
    }
}
