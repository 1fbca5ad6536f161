// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The width of a field.</summary>
    public struct FieldLength
    {
        public FieldLength(double value, FieldLengthUnitType unitType)
        {
            this.Value = value;
            this.UnitType = unitType;
        }

        public static FieldLength Auto => new FieldLength(1, FieldLengthUnitType.Auto);

        public double Value { get; }

        public FieldLengthUnitType UnitType { get; }
    }
}
