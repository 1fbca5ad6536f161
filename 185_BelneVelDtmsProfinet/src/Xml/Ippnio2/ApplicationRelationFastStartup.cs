/*
 * Copies the fast-startup mode and parameter UUID out of a schema ARFSUBlock and writes them back
 * as an ARFSUBlock element, with the mode child first and the UUID second.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public class ApplicationRelationFastStartup : IXmlWritable
    {
        [PublicAPI]
        public ApplicationRelationFastStartup([NotNull]ARFSUBlock arfsuBlock)
        {
            // A null block throws here rather than on the first property access.
            if (arfsuBlock == null) throw new ArgumentNullException(nameof(arfsuBlock));
            FastStartupParameterMode = new FastStartupParameterMode(arfsuBlock.fastStartupParameterMode);
            FastStartupParameterUuid = arfsuBlock.fastStartupParameterUUID;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ARFSUBlock");
            FastStartupParameterMode.WriteXml(writer);
            IppnioHelper.WriteElement(writer, "FSParameterUUID", FastStartupParameterUuid);
            writer.WriteEndElement();
        }

        [PublicAPI]
        [NotNull]
        public FastStartupParameterMode FastStartupParameterMode { get; }

        /// <summary>
        /// Unlike the mode, the UUID stays settable after construction.
        /// </summary>
        [PublicAPI]
        public System.Guid FastStartupParameterUuid { get; set; }
    }
}
