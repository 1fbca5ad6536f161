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

        /// <summary>
        /// The field's value as the teach pendant shows it (for a list field the key of the chosen entry).
        /// </summary>
        public string TPValueString { get; set; }

        /// <summary>Whether the field is shown.</summary>
        public bool IsVisible { get; set; } = true;
    }
}
