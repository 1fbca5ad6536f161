/*
 * Plain value type describing an integer input field: its name, unit, current value, allowed range
 * and step.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.DataContracts
{
    public struct IntFieldDescription
    {
        public int Max { get; set; }

        public int Min { get; set; }

        public string Name { get; set; }

        public int Step { get; set; }

        public string Unit { get; set; }

        public int Value { get; set; }
    }
}
