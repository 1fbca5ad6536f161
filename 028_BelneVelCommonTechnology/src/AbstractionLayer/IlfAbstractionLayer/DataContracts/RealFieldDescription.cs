/*
 * Plain value type describing a floating-point input field: its name, unit, current value, lower
 * and upper limits and step.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.DataContracts
{
    public struct RealFieldDescription
    {
        public double Max { get; set; }

        public double Min { get; set; }

        public string Name { get; set; }

        public double Step { get; set; }

        public string Unit { get; set; }

        public double Value { get; set; }
    }
}
