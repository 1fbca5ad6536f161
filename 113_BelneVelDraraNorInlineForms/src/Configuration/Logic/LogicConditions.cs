namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    /// <summary>
    /// The conditions of a logic field.
    /// </summary>
    public enum LogicConditions
    {
        /// <summary>Negator condition.</summary>
        NegatorCondition = 0,

        /// <summary>Index condition.</summary>
        IndexCondition = 1,

        /// <summary>Combiner condition.</summary>
        CombinerCondition = 2,

        /// <summary>External condition.</summary>
        ExternalCondition = 3,

        /// <summary>No krl code condition.</summary>
        NoKrlCodeCondition = 4,

        /// <summary>No ilf code condition.</summary>
        NoIlfCodeCondition = 5,

        /// <summary>No condition.</summary>
        None = 6,
    }
}
