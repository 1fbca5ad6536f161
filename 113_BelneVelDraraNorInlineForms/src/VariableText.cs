namespace BelneVel.DraraNor.InlineForms
{
    /// <summary>
    /// Names the forms use as parameter keys ("line", "variant", "command"), units and as the
    /// names of their commands and soft key bars.
    /// </summary>
    public enum VariableText
    {
        /// <summary>The fold line a form was opened on.</summary>
        line,
        /// <summary>The provider variant.</summary>
        variant,
        /// <summary>The provider command.</summary>
        command,
        /// <summary>Milliseconds, the unit of a delay.</summary>
        ms,
        /// <summary>Command that adds an operand.</summary>
        AddOperator,
        /// <summary>Command that deletes an operand.</summary>
        DeleteOperator,
        /// <summary>Command that takes the last distance into a logic command.</summary>
        SpsLastDistanceCommand,
        /// <summary>Soft key bar holding the last distance command.</summary>
        SpsLastDistanceSoftKeyBar
    }
}
