/*
 * Read-write view of one ParameterSet XML element. GVel, IVel, Lg and Name map one-to-one onto
 * attributes of the same names, so every get parses the attribute and every set rewrites it in the
 * element.
 */
namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System;
    using BelneVel.CoreUtil.ExtensionMethods;
    using System.Xml.Linq;

    /// <summary>
    /// The <see cref="ParameterSet"/> class.
    /// </summary>
    public class ParameterSet
    {

        private readonly XElement element;


        public ParameterSet(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }



        public double GVel
        {
            get => element.GetAttributeValue<double>("GVel");
            // XElement.SetAttributeValue stores the double as text and creates the attribute if it
            // is missing.
            set => element.SetAttributeValue("GVel", value);
        }

        public double IVel
        {
            get => element.GetAttributeValue<double>("IVel");
            set => element.SetAttributeValue("IVel", value);
        }

        public double Lg
        {
            get => element.GetAttributeValue<double>("Lg");
            set => element.SetAttributeValue("Lg", value);
        }

        public string Name
        {
            get => element.GetAttributeValue("Name");
            // Assigning null removes the Name attribute from the element.
            set => element.SetAttributeValue("Name", value);
        }
    }
     
}
