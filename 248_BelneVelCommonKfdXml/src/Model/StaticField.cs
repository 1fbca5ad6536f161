namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// A fixed text of an inline form.
    /// </summary>
    public class StaticField : Field
    {
        public string InitialValue { get; set; }
    }
}
