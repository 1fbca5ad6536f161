/*
 * Wraps a trafoParameters element in the kinematics namespace. It has a CRC attribute and two
 * single optional children, serialtrafo and omniTrafo, each read through a reference helper with
 * get, set and a Create method. Serialtrafo is placed with AddFirst, and omniTrafo's callback is
 * given the serialtrafo name.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class TrafoParametersElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementReference<SerialTrafoElement> serialtrafo;
        private readonly XElementReference<OmniTrafoElement> omniTrafo;

        public TrafoParametersElement() :
            this(KinematicsDocument.DefaultNamespace + "trafoParameters")
        {
        }

        public TrafoParametersElement(XName name) :
            this(new XElement(name))
        {
        }
        public TrafoParametersElement(XElement element) :
            base(element)
        {
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var serialtrafoElementName = Namespace + "serialtrafo";
            // The lowercase child name serialtrafo matches the default name in SerialTrafoElement.
            // The factory lambda wraps whatever XElement the reference finds or creates.
            serialtrafo = new XElementReference<SerialTrafoElement>(
                Element,
                serialtrafoElementName,
                x => new SerialTrafoElement(x),
                (p, e) => p.AddFirst(e));
            var omniTrafoElementName = Namespace + "omniTrafo";
            // Only the serialtrafo name is passed, since it is the sole child declared before
            // omniTrafo in this element.
            omniTrafo = new XElementReference<OmniTrafoElement>(
                Element,
                omniTrafoElementName,
                x => new OmniTrafoElement(x),
                (p, e) => p.AddAfter(e, serialtrafoElementName));
        }

        public uint? Crc
        {
            get => crc.Value;
            set => crc.Value = value;
        }

        public SerialTrafoElement Serialtrafo
        {
            get => serialtrafo.Value;
            set => serialtrafo.Value = value;
        }

        public OmniTrafoElement OmniTrafo
        {
            get => omniTrafo.Value;
            set => omniTrafo.Value = value;
        }

        /// <summary>
        /// The method name keeps the lowercase "trafo" to match the child element name serialtrafo.
        /// </summary>
        public SerialTrafoElement CreateSerialtrafo() =>
            serialtrafo.Create();

        public OmniTrafoElement CreateOmniTrafo() =>
            omniTrafo.Create();

    }
}
