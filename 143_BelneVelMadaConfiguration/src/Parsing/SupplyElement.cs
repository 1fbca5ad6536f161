/*
 * Wraps one Supply XML element whose text is the supply's file name and whose attributes carry
 * capacity, voltage limits, setup and config file. ToXElement never returns the wrapped element.
 * Instead it builds a new one whose shape depends on the schema version and the controller
 * release, and -1 serves as the "not set" value for the voltage attributes.
 */
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SupplyElement
    {
        private readonly XElement element;

        public SupplyElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Creates a supply element from the information in the *.cfg file.
        /// </summary>
        /// <param name="supplyFileName">The config file name (value element) of the supply</param>
        public SupplyElement(string supplyFileName)
        {
            this.element = new XElement("Supply");

            // For example, "Drive.xml" becomes "Supply/Drive.xml", while "Supply/Drive.xml" is
            // kept as it is. The check is case-sensitive.
            if (!supplyFileName.StartsWith("Supply/"))
            {
                supplyFileName = "Supply/" + supplyFileName;
            }

            this.element.Value = supplyFileName;
        }

        public double Capacity
        {
            get { return element.GetAttributeValue("Capacity", -1.0); }
            set { element.SetAttributeValue("Capacity", value); }
        }

        public string ConfigFile
        {
            // When there is no ConfigFile attribute, the element's text is passed as the fallback,
            // so an element built from a file name reports that name.
            get { return element.GetAttributeValue("ConfigFile", Value); }
            set { element.SetAttributeValue("ConfigFile", value); }
        }

        public int MaxSupplyVoltage
        {
            get { return element.GetAttributeValue("MaxSupplyVoltage", -1); }
            set { element.SetAttributeValue("MaxSupplyVoltage", value); }
        }

        public int MinSupplyVoltage
        {
            get { return element.GetAttributeValue("MinSupplyVoltage", -1); }
            set { element.SetAttributeValue("MinSupplyVoltage", value); }
        }

        public int NominalSupplyVoltage
        {
            get { return element.GetAttributeValue("NominalSupplyVoltage", -1); }
            set { element.SetAttributeValue("NominalSupplyVoltage", value); }
        }

        public string Setup
        {
            // Setup falls back to the name of the AC member of EnergySupplyType.
            get { return element.GetAttributeValue("Setup", EnergySupplyType.AC.ToString()); }
            set { element.SetAttributeValue("Setup", value); }
        }

        /// <summary>
        /// Kept only in memory; no XML is written for it.
        /// </summary>
        public SupplyFile SupplyFile { get; set; }

        public string Value
        {
            get { return element.Value; }
        }

        public XElement ToXElement(string schemaVersion, Version krcVersion)
        {
            // In mada version 1.1 all information about supply was defined in the supply config file.
            // After that all information was moved to the NGMadaXmlSynchro.xml, except the config file.
            if (schemaVersion == "1")
            {
                // Schema version "1" keeps only the file name as text and writes no attributes.
                return new XElement("Supply", Value);
            }
            else if (krcVersion < new Version(8, 7, 4))
            {
                // For example, schema "2" with KrcVersion 8.7.3 ends here, writing Capacity and
                // ConfigFile but neither text nor any voltage or Setup attribute.
                return new XElement("Supply",
                    new XAttribute("Capacity", Capacity),
                    new XAttribute("ConfigFile", ConfigFile));
            }
            else
            {
                var xelement = new XElement("Supply");
                xelement.Add(new XAttribute("Setup", this.Setup));
                // Minimum and maximum voltage are omitted while they are -1, but the nominal
                // voltage is written in every case, including -1.
                if (this.MinSupplyVoltage != -1)
                {
                    xelement.Add(new XAttribute("MinSupplyVoltage", this.MinSupplyVoltage));
                }

                xelement.Add(new XAttribute("NominalSupplyVoltage", this.NominalSupplyVoltage));

                if (this.MaxSupplyVoltage != -1)
                {
                    xelement.Add(new XAttribute("MaxSupplyVoltage", this.MaxSupplyVoltage));
                }         
               
                // The attribute order here is Setup, MinSupplyVoltage, NominalSupplyVoltage,
                // MaxSupplyVoltage, ConfigFile.
                xelement.Add(new XAttribute("ConfigFile", this.ConfigFile));
                return xelement;
            }
        }
    }
}
