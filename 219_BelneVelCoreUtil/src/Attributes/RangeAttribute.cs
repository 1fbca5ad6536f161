namespace BelneVel.CoreUtil.Attributes
{
    using System;

    /// <summary>
    /// The marked number lies between Minimum and Maximum (both included).
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(double minimum, double maximum)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
        }

        public double Minimum { get; }

        public double Maximum { get; }
    }
}
