/*
 * Wraps a positionReferenceParameters element in the kinematics namespace with two children:
 * mamesIndex, kept as raw text, and notchRange, read as an unsigned integer. mamesIndex is placed
 * with AddFirst, and notchRange's placement callback is given the mamesIndex name.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class PositionReferenceParametersElement :
        XElementBase
    {
        private readonly XElementValueReference mamesIndex;
        private readonly XElementTypedValueReference<uint> notchRange;

        public PositionReferenceParametersElement() :
            this(KinematicsDocument.DefaultNamespace + "positionReferenceParameters")
        {
        }

        public PositionReferenceParametersElement(XName name) :
            this(new XElement(name))
        {
        }
        public PositionReferenceParametersElement(XElement element) :
            base(element)
        {
            var mamesIndexElementName = Namespace + "mamesIndex";
            mamesIndex = new XElementValueReference(Element, mamesIndexElementName,
                (p, e) => p.AddFirst(e));
            var notchRangeElementName = Namespace + "notchRange";
            notchRange = new XElementTypedValueReference<uint>(Element, notchRangeElementName,
                (p, e) => p.AddAfter(e, mamesIndexElementName));
        }

        /// <summary>
        /// Returned and stored as a string, so no number parsing or range check happens here.
        /// </summary>
        public string MamesIndex
        {
            get => mamesIndex.Value;
            set => mamesIndex.Value = value;
        }

        /// <summary>
        /// Nullable, so an absent notchRange element can be told apart from zero.
        /// </summary>
        public uint? NotchRange
        {
            get => notchRange.Value;
            set => notchRange.Value = value;
        }
    }
}
