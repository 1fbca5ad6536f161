namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    /// <summary>
    /// The results of setting a value to a logic field.
    /// </summary>
    public enum LogicFieldSetValue
    {
        /// <summary>The value is accepted.</summary>
        Accepted = 0,

        /// <summary>The value is not accepted.</summary>
        NotAccepted = 1,

        /// <summary>A null value is accepted.</summary>
        NullAccepted = 2,

        /// <summary>The value is accepted by a combiner.</summary>
        CombinerAccepted = 3,

        /// <summary>The value is accepted with prefix or suffix.</summary>
        PrefixSuffixAccepted = 4,
    }
}
