/*
 * Wraps a Device element that holds a TrafoName string attribute and three optional child
 * sections: MotionModePath, MotionModeDynamic and MotionModeEco. The other two constructors reach
 * the XElement constructor, which builds one reference per child. Each reference gets a factory
 * that wraps the found XElement and a callback that inserts a newly made element. The callbacks
 * chain: Path goes first, Dynamic is placed relative to Path, and Eco relative to Dynamic, which
 * ties the sections to that order. The Create methods forward to the matching reference.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class DeviceElement : XElementBase
    {
        private readonly XAttributeValueReference trafoName;
        private readonly XElementReference<MotionModePathElement> motionModePath;
        private readonly XElementReference<MotionModeDynamicElement> motionModeDynamic;
        private readonly XElementReference<MotionModeEcoElement> motionModeEco;

        public DeviceElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(DeviceElement).Replace(nameof(Element), ""))
        { }

        public DeviceElement(XName name)
            : this(new XElement(name))
        { }

        public DeviceElement(XElement element) : base(element)
        {
            // TrafoName is kept as a plain string attribute, with no typed conversion.
            trafoName = new XAttributeValueReference(Element, nameof(TrafoName));

            // Child names are prefixed with the Namespace property, while the parameterless
            // constructor uses MotionModesDocument.DefaultNamespace for the device's own name.
            var motionModePathElementName = Namespace + nameof(MotionModePath);
            motionModePath = new XElementReference<MotionModePathElement>(Element, motionModePathElementName,
                                                                          x => new MotionModePathElement(x),
                                                                          (p, e) => p.AddFirst(e));

            var motionModeDynamicElementName = Namespace + nameof(MotionModeDynamic);
            // Each name is held in a local so that the next reference's insertion callback can
            // pass it as the sibling to follow.
            motionModeDynamic = new XElementReference<MotionModeDynamicElement>(Element, motionModeDynamicElementName,
                                                                                x => new MotionModeDynamicElement(x),
                                                                                (p, e) => p.AddAfter(e, motionModePathElementName));

            var motionModeEcoElementName = Namespace + nameof(MotionModeEco);
            motionModeEco = new XElementReference<MotionModeEcoElement>(Element, motionModeEcoElementName,
                                                                        x => new MotionModeEcoElement(x),
                                                                        (p, e) => p.AddAfter(e, motionModeDynamicElementName));
        }

        public string TrafoName
        {
            get => trafoName.Value;
            set => trafoName.Value = value;
        }

        public MotionModePathElement MotionModePath
        {
            get => motionModePath.Value;
            set => motionModePath.Value = value;
        }

        public MotionModeDynamicElement MotionModeDynamic
        {
            get => motionModeDynamic.Value;
            set => motionModeDynamic.Value = value;
        }

        public MotionModeEcoElement MotionModeEco
        {
            get => motionModeEco.Value;
            set => motionModeEco.Value = value;
        }

        public MotionModePathElement CreateMotionModePath()
        {
            return motionModePath.Create();
        }

        public MotionModeDynamicElement CreateMotionModeDynamic()
        {
            return motionModeDynamic.Create();
        }

        public MotionModeEcoElement CreateMotionModeEco()
        {
            return motionModeEco.Create();
        }
    }
}
