namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// An integer field of an inline form with its range.
    /// </summary>
    public class NumberField : Field
    {
        public int Minimum { get; set; } = int.MinValue;

        public int Maximum { get; set; } = int.MaxValue;

        public int Step { get; set; } = 1;

        public int InitialValue { get; set; }

        public bool IsEnabled { get; set; } = true;
    }
}
