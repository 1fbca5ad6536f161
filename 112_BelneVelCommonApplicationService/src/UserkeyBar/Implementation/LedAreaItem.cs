using System;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// Represents an item on the layouted area. The mediator between kukavarproxy
    /// and layouted area. This class respresents a ledtype item on the layouted area.
    /// </summary>
    public class LedAreaItem : AreaItem
    {
        /// <summary>
        /// Immutable. Changing the LED means setting a new item.
        /// </summary>
        LedType type;
        LedSize size;

        public LedAreaItem(LedType type, LedSize size)
        {
            this.type = type;
            this.size = size;
        }

        public LedType Type
        {
            get { return type;}
        }

        public LedSize Size
        {
            get { return size; }
        }

        public override string ToString()
        {
            // Size comes before type in the text.
            return string.Format("Led: \"{0} {1}\"",size.ToString(), type.ToString());
        }
    }
}
