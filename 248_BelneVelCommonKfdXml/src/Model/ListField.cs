namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// A selection field of an inline form; entries are numbered from 1.
    /// </summary>
    public class ListField : Field
    {
        public ListFieldItem[] Items { get; set; } = new ListFieldItem[0];

        /// <summary>Number (from 1) of the selected entry, as text.</summary>
        public string InitialSelectedId { get; set; } = "1";
    }
}
