/*
 * Wraps a FIRFilter element and exposes its FilterWeight children as a collection backed by an
 * element sequence. The sequence's factory wraps each matching XElement, and its callback inserts
 * new ones first.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    using Tools;

    public class FirFilterElement : XElementBase
    {
        private readonly XElementSequence<FilterWeightElement> filterWeight;

        /// <summary>
        /// "FIRFilter" is spelled out because the class name is cased FirFilter, so deriving it
        /// would give the wrong name.
        /// </summary>
        public FirFilterElement()
            : this(MotionModesDocument.DefaultNamespace + "FIRFilter")
        { }

        public FirFilterElement(XName name)
            : this(new XElement(name))
        { }

        public FirFilterElement(XElement element) : base(element)
        {
            var filterWeightElementName = Namespace + "FilterWeight";
            filterWeight = new XElementSequence<FilterWeightElement>(Element,
                                                                     filterWeightElementName,
                                                                     x => new FilterWeightElement(x),
                                                                     (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// The sequence itself is returned as an ICollection, so adds and removes go through it
        /// rather than through a copy.
        /// </summary>
        public ICollection<FilterWeightElement> FilterWeights => filterWeight;

        public FilterWeightElement CreateFilterWeight()
        {
            return filterWeight.Create();
        }
    }
}
