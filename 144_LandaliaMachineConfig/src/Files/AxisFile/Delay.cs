/*
 * Wraps a Delay XML element whose ActValue and CmdValue attributes are read and written as doubles
 * directly on that element, which ToXElement returns as is.
 */
namespace Landalia.MachineConfig.Files.AxisFile
{
    using Landalia.MachineConfig.Model;
    using System.Xml.Linq;
    using Landalia.MachineConfig.Tools;

    public class Delay
    {
        private readonly XElement element;

        /// <summary>
        /// No name check is made; the given element is used as it stands.
        /// </summary>
        public Delay(XElement element)
        {
            this.element = element;
        }

        #region Constructor

        /// <summary>
        /// Starts a parentless Delay element with no attributes until a setter runs.
        /// </summary>
        public Delay()
        {
            element = new XElement("Delay");
        }

        #endregion

        public double ActValue
        {
            get
            {
                return element.GetAttributeValue<double>("ActValue");
            }
            set
            {
                element.SetAttributeValue("ActValue", value);
            }
        }

        public double CmdValue
        {
            get
            {
                return element.GetAttributeValue<double>("CmdValue");
            }
            set
            {
                element.SetAttributeValue("CmdValue", value);
            }
        }

        public XElement ToXElement()
        {
            return element;
        }
    }
}
