/*
 * Groups the ApiSubModule entries as repeated APISM elements and adds two attributes: BlVers, a
 * freely settable ushort, and RelAPICnt, a count derived from the list.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [System.CLSCompliant(false)]
    public class RelatedApiSubModules
    {
        private ushort blockVersion;
        private Collection<ApiSubModule> content = new Collection<ApiSubModule>();

        /// <summary>
        /// Read-only property; the serializer adds the parsed APISM items to the collection created
        /// when the field is initialized.
        /// </summary>
        [XmlElement("APISM")]
        public Collection<ApiSubModule> Content
        {
            [DebuggerStepThrough]
            get
            {
                return this.content;
            }
        }

        [XmlAttribute("BlVers")]
        public ushort BlockVersion
        {
            [DebuggerStepThrough]
            get
            {
                return this.blockVersion;
            }

            [DebuggerStepThrough]
            set
            {
                this.blockVersion = value;
            }
        }

        /// <summary>
        /// Serialization writes the live element count. Any RelAPICnt in the input is dropped by
        /// the empty setter.
        /// </summary>
        [XmlAttribute("RelAPICnt")]
        public int Count
        {
            [DebuggerStepThrough]
            get
            {
                return this.content.Count;
            }

            [DebuggerStepThrough]
            set
            {
                // Count is calculated from content, so ignore the set.
            }
        }
    }
}
