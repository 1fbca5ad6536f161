/*
 * Wraps an XML element, named Adaption in the motion-modes default namespace unless another name
 * is given, and exposes its Type attribute as a nullable enum, read and written through a typed
 * attribute reference.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    public class DamperAdaptionElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<DamperAdaptionType> type;

        public DamperAdaptionElement()
            : this(MotionModesDocument.DefaultNamespace + "Adaption")
        { }

        public DamperAdaptionElement(XName name)
            : this(new XElement(name))
        { }

        public DamperAdaptionElement(XElement element) : base(element)
        {
            // nameof(Type) gives the attribute name "Type".
            type = new XAttributeTypedValueReference<DamperAdaptionType>(Element, nameof(Type));
        }

        public DamperAdaptionType? Type
        {
            get => type.Value;
            set => type.Value = value;
        }
    }
}
