/*
 * Wraps a Friction element and exposes three nullable double attributes: Static, Steepness and
 * Viscous. Each is bound by a typed attribute reference in the XElement constructor, which both
 * other constructors reach.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class FrictionElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<double> staticValue;
        private readonly XAttributeTypedValueReference<double> steepness;
        private readonly XAttributeTypedValueReference<double> viscous;

        /// <summary>
        /// The default name is "FrictionElement" without "Element", which is "Friction".
        /// </summary>
        public FrictionElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(FrictionElement).Replace(nameof(Element), ""))
        { }

        public FrictionElement(XName name)
            : this(new XElement(name))
        { }

        public FrictionElement(XElement element) : base(element)
        {
            // "Static" is written as a literal because the property is named StaticValue, and
            // nameof would produce "StaticValue", which does not match the attribute.
            staticValue = new XAttributeTypedValueReference<double>(Element, "Static");
            steepness = new XAttributeTypedValueReference<double>(Element, nameof(Steepness));
            viscous = new XAttributeTypedValueReference<double>(Element, nameof(Viscous));
        }

        public double? StaticValue
        {
            get => staticValue.Value;
            set => staticValue.Value = value;
        }

        public double? Steepness
        {
            get => steepness.Value;
            set => steepness.Value = value;
        }

        public double? Viscous
        {
            get => viscous.Value;
            set => viscous.Value = value;
        }
    }
}
