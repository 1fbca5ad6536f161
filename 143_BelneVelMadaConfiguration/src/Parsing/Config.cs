/*
 * Wraps a "Config" XML element and exposes two of its attributes as typed properties. The
 * properties read and write the element directly, so any change shows up in the element that
 * ToXElement returns. The parameterless constructor starts from an empty element, and the string
 * constructor also sets ServoFile.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Config
    {
        private readonly XElement element;

        public Config(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        public Config()
        {
            this.element = new XElement("Config");
        }

        public Config(string relativFilePath)
            : this()
        {
            this.element = new XElement("Config");
            this.ServoFile = relativFilePath;
        }

        public string ServoFile
        {
            get
            {
                return this.element.GetAttributeValue("ServoFile");
            }

            set
            {
                this.element.SetAttributeValue("ServoFile", value);
            }
        }

        public int SimulationSupplyVoltage
        {
            get
            {
                // The attribute read and written is named SimuSupplyVoltage, not after the
                // property, so renaming either side stops existing files from round-tripping.
                return this.element.GetAttributeValue<int>("SimuSupplyVoltage");
            }

            set
            {
                this.element.SetAttributeValue("SimuSupplyVoltage", value);
            }
        }

        public XElement ToXElement()
        {
            // Returns the live element rather than a copy, so later property sets still change it.
            return this.element;
        }
    }
}
