/*
 * Holds one robot entry read from XML attributes. ToString renders it as a Robot element whose
 * Catalog attribute carries Robot, with an optional ExtKin child whose Catalog carries DKP.
 * PosiFlex does not appear in the output.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    [Serializable]
    [XmlInclude(typeof(RobotDescription))]
    public class RobotDescription
    {
        [XmlAttribute]
        public string DKP { get; set; }

        [XmlAttribute]
        public string PosiFlex { get; set; }

        [XmlAttribute]
        public string Robot { get; set; }

        public override string ToString()
        {
            var robotDescriptor = new XmlDocument();
            var robot = robotDescriptor.CreateElement("Robot");
            // Values are set through InnerText on the attribute, so XmlDocument escapes quotes and
            // ampersands when OuterXml is produced.
            robot.Attributes.Append(robotDescriptor.CreateAttribute("Catalog")).InnerText = this.Robot;
            // The ExtKin child is left out when DKP is null or the empty string.
            if (!string.IsNullOrEmpty(this.DKP))
            {
                var dkp = robotDescriptor.CreateElement("ExtKin");
                dkp.Attributes.Append(robotDescriptor.CreateAttribute("Catalog")).InnerText = this.DKP;
                robot.AppendChild(dkp);
            }
            // Only the element's markup is returned; the element is never appended to the
            // document, which serves only to create it.
            return robot.OuterXml;
        }
    }
}
