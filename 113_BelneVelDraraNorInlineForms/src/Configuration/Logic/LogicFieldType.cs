namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    /// <summary>
    /// The types of logic fields.
    /// </summary>
    public enum LogicFieldType
    {
        /// <summary>List field.</summary>
        ListField = 0,

        /// <summary>Integer field.</summary>
        IntField = 1,

        /// <summary>Label field.</summary>
        LabelField = 2,

        /// <summary>Text field.</summary>
        TextField = 3,
    }
}
