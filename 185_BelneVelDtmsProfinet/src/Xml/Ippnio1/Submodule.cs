/*
 * Serializes one submodule description as an SMDes element: the subslot number and submodule ID go
 * out as attributes, followed in a fixed order by the properties, the element description array,
 * the module name, ModEquId, and the FDCMLFile and CEId elements.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using System;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class Submodule : ISubmodule
    {
        /// <summary>
        /// Properties, ModuleName and ModEquId are called directly, so they must be set before
        /// writing; the child order here is the order in the output.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SMDes");

            SerializerHelper.WriteAttribute(writer, "SSlNr", this.SubslotNumber);
            SerializerHelper.WriteAttribute(writer, "SMID", this.SubmoduleId);

            //Kind(en)
            this.Properties.WriteXml(writer);
            IppnioHelper.WriteArray(writer, "SMElDess", this.ElementDescriptions, "ElCnt");
            this.ModuleName.WriteXml(writer);
            this.ModEquId.WriteXml(writer);
            SerializerHelper.WriteElement(writer, "FDCMLFile", this.FdcmlFile);
            SerializerHelper.WriteElement(writer, "CEId", this.CeId);

            writer.WriteEndElement();
        }

        public SubmoduleElementDescription[] ElementDescriptions { get; set; }

        public SubmoduleProperties Properties { get; set; }

        public uint SubmoduleId { get; set; }

        public UInt16 SubslotNumber { get; set; }

        public string CeId { get; set; }
        public string FdcmlFile { get; set; }
        public ModEquId ModEquId { get; set; }
        public ModName ModuleName { get; set; }
    }
}
