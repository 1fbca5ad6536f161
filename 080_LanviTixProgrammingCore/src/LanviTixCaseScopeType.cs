namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Specifies the CASE scope types for KRL programs
    /// that are relevant for the enumeration
    /// of the subscopes.
    /// </summary>
    public enum LanviTixCaseScopeType
    {
        /// <summary>
        /// Represents the type of a KRL 'IF THEN' scope.
        /// </summary>
        IfThenScope = 0,

        /// <summary>
        /// Represents the type of a KRL 'IF ELSE' scope.
        /// Not relevant for the enumeration of subscopes.
        /// Not relevant for running programs.
        /// </summary>
        IfElseScope = 1,

        /// <summary>
        /// Represents the type of a KRL 'SWITCH CASE' scope.
        /// </summary>
        SwitchCaseScope = 2,
        Then = IfThenScope,
        Else = IfElseScope,
        Switch = SwitchCaseScope,
        // The branch that is always there (an IF's THEN), in the other version's words (011).
        DefaultCase = IfThenScope,
    }
}
