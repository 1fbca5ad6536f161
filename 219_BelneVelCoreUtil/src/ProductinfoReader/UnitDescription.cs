namespace BelneVel.CoreUtil.ProductinfoReader
{
    /// <summary>
    /// A display unit: its name and the factor from the base unit (e.g. mm/s: 1000 from m/s).
    /// </summary>
    public class UnitDescription
    {
        public UnitDescription(string name, double factor)
        {
            this.Name = name;
            this.Factor = factor;
        }

        public string Name { get; }

        public double Factor { get; }
    }
}
