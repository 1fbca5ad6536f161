/*
 * Holds one robot team from a template: a controller type and its robots. ToString builds a
 * Description element by string concatenation.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    [Serializable]
    [XmlInclude(typeof(RoboTeamDescription))]
    public class RoboTeamDescription
    {
        [XmlAttribute]
        public string ControllerType { get; set; }

        [XmlArrayItem(typeof(RobotDescription))]
        public RobotDescription[] RobotDescriptions { get; set; }

        public override string ToString()
        {
            var description = "<Description ControllerType=\"" + ControllerType + "\">";
            // RobotDescriptions may be null when the template lists no robots.
            foreach (var r in RobotDescriptions ?? new RobotDescription[0])
            {
                // Each robot's markup is appended inside the element, giving, for example,
                // <Description ControllerType="..."><Robot .../><Robot .../></Description>.
                description += r.ToString();
            }
            description += "</Description>";
            return description;
        }
    }
}
