namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// One field of an inline form.
    /// </summary>
    public class Field
    {
        public string Key { get; set; }

        /// <summary>The id the form's FieldIds attribute selects; used as DefField.</summary>
        public string FieldId { get; set; }

        public bool IsInputValid { get; set; } = true;

        public string InvalidInputMessageText { get; set; }
    }
}
