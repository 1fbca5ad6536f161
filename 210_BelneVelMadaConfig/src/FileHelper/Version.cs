using System.Globalization;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileHelper
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class Version
    {
        public Version()
        {
        }

        public Version(string version, int schemaVersion)
        {
            Info = new Info { Version = version };
            Schema = new Schema { Version = schemaVersion.ToString(CultureInfo.InvariantCulture) };
        }

        private Info infoField;

        private Schema schemaField;

        private string labelField;

        /// <remarks/>
        public Info Info
        {
            get
            {
                return infoField;
            }
            set
            {
                infoField = value;
            }
        }

        /// <remarks/>
        public Schema Schema
        {
            get
            {
                return schemaField;
            }
            set
            {
                schemaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label
        {
            get
            {
                return labelField;
            }
            set
            {
                labelField = value;
            }
        }
    }
}
