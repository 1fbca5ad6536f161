/*
 * Wraps one FilterWeight element of a FIR filter with two typed attributes: Index as a nullable
 * int and Weight as a nullable double. Each is bound through an attribute reference created in the
 * XElement constructor.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class FilterWeightElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<int> index;
        private readonly XAttributeTypedValueReference<double> weight;

        /// <summary>
        /// Removing "Element" from "FilterWeightElement" gives "FilterWeight", the same name that
        /// FirFilterElement looks for.
        /// </summary>
        public FilterWeightElement()
            : this(MotionModesDocument.DefaultNamespace + nameof(FilterWeightElement).Replace(nameof(Element), ""))
        { }

        public FilterWeightElement(XName name)
            : this(new XElement(name))
        { }

        public FilterWeightElement(XElement element) : base(element)
        {
            index = new XAttributeTypedValueReference<int>(Element, nameof(Index));
            weight = new XAttributeTypedValueReference<double>(Element, nameof(Weight));
        }

        public int? Index
        {
            get => index.Value;
            set => index.Value = value;
        }

        public double? Weight
        {
            get => weight.Value;
            set => weight.Value = value;
        }
    }
}
