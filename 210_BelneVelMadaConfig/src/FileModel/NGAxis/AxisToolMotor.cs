/*
 * One tool motor. It has Limit and Monitoring child elements, the names of its motor, servo,
 * parameter and additional function files as string attributes, and four double attributes. The
 * doubles are always written and read as 0 when missing; null strings are left out.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class AxisToolMotor
    {
        public AxisToolMotorLimit Limit { get; set; }

        public AxisToolMotorMonitoring Monitoring { get; set; }

        [XmlAttribute]
        public string MotorFile { get; set; }

        [XmlAttribute]
        public string ServoFile { get; set; }

        [XmlAttribute]
        public string ParameterFile { get; set; }

        [XmlAttribute]
        public string AdditionalFunctionFile { get; set; }

        [XmlAttribute]
        public double ExtTorqueOfInertia { get; set; }

        [XmlAttribute]
        public double MaximalEnergy { get; set; }

        [XmlAttribute]
        public double RampUpTimeUnderLoad { get; set; }

        [XmlAttribute]
        public double RampStopTime { get; set; }
    }
}
