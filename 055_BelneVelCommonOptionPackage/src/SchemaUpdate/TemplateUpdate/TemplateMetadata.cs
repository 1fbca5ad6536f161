/*
 * Pairs a parsed template with the file key that prefixes its asset file names.
 */
using BelneVel.Contracts.DeviceInfo.Templates;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.TemplateUpdate
{
    internal class TemplateMetadata
    {
        public string FileKey { get; set; }

        public Template Template { get; set; }
    }
}
