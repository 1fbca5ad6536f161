/*
 * Extends Template with a list of additional files, and converts such an object back into a plain
 * Template by copying its properties through reflection.
 */
using System.Collections.Generic;
using System.Reflection;

using System.Xml.Serialization;

namespace BelneVel.Common.OptionPackage.Contracts
{
    using BelneVel.Contracts.DeviceInfo.Templates;



    public class TemplateMetaData : Template
    {
        public TemplateMetaData()
        {
            Files = new List<AdditionalFileMetaData>();
        }

        [XmlArrayItem("File", typeof(AdditionalFileMetaData))]
        public List<AdditionalFileMetaData> Files { get; set; }
    }

    public static class TemplateMetaDataExtensions
    {
        public static Template AsTemplate(this TemplateMetaData original)
        {
            Template newTemplate = new Template();
            // Only properties declared on Template, public and non-public, are copied, so Files is
            // left out of the result.
            foreach (PropertyInfo prop in typeof(Template).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // The != compares object references, so boxed values are always treated as
                // different and copied, while identical references are skipped.
                if (prop.GetValue(newTemplate, null) != prop.GetValue(original, null))
                {
                    prop.SetValue(newTemplate, prop.GetValue(original, null), null);
                }
            }
            return newTemplate;
        }
    }
}
