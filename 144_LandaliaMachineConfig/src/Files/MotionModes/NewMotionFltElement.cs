/*
 * Wraps a NewMotionFlt element with one integer Filter attribute, read and written as a nullable
 * int; the Path and Dynamic sections both use it for their filter value.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.MotionModes
{
    public class NewMotionFltElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<int> filter;

        public NewMotionFltElement()
            : this(MotionModesDocument.DefaultNamespace + "NewMotionFlt")
        {
        }

        public NewMotionFltElement(XName name)
            : this(new XElement(name))
        {
        }

        public NewMotionFltElement(XElement element)
            : base(element)
        {
            // A plain string converts to an XName with no namespace, so the attribute stays
            // unqualified whatever namespace the element uses.
            filter = new XAttributeTypedValueReference<int>(Element, "Filter");
        }

        public int? Filter
        {
            get
            {
                return filter.Value;
            }
            set
            {
                filter.Value = value;
            }
        }
    }
}
