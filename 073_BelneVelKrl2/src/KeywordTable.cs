/*
 * Singleton table of KRL reserved words together with name checks. A name is allowed as a module,
 * variable or function under one shared rule: it must match the identifier pattern and must not be
 * a reserved word. Keyword lookup ignores case, so "decl" and "Decl" both count as DECL. The
 * private constructor leaves Instance as the only object, and AllKeywords exposes the set itself.
 */
namespace BelneVel.Krl2
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// The reserved words of KRL; a name is allowed when it is a well-formed identifier and no reserved word.
    /// </summary>
    public sealed class KeywordTable : IKeywordTable
    {
        /// <summary>
        /// Anchored at both ends, so the whole string must match: "$VAR" and "my_var1" pass, while
        /// "1abc" and "a-b" fail.
        /// </summary>
        private static readonly Regex IdentifierPattern = new Regex(@"^[A-Za-z_$][A-Za-z0-9_$]*$", RegexOptions.Compiled);

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AND", "ANIN", "ANOUT", "B_AND", "B_EXOR", "B_NOT", "B_OR", "BOOL", "BRAKE", "C_DIS", "C_ORI", "C_PTP", "C_SPL",
            "C_VEL", "CASE", "CAST_FROM", "CAST_TO", "CCLOSE", "CHAR", "CIRC", "CIRC_REL", "CONFIRM", "CONST", "CONTINUE",
            "COPEN", "CREAD", "CWRITE", "DECL", "DEF", "DEFAULT", "DEFDAT", "DEFFCT", "DELAY", "DO", "ELSE", "END", "ENDDAT",
            "ENDFCT", "ENDFOR", "ENDIF", "ENDLOOP", "ENDSPLINE", "ENDSWITCH", "ENDWHILE", "ENUM", "EXIT", "EXOR", "EXT",
            "EXTFCT", "FALSE", "FOR", "GLOBAL", "GOTO", "HALT", "IF", "IMPORT", "INT", "INTERRUPT", "IS", "LIN", "LIN_REL",
            "LOOP", "MAXIMUM", "MINIMUM", "NOT", "OR", "PRIO", "PTP", "PTP_REL", "PTP_SPLINE", "PUBLIC", "PULSE", "REAL",
            "REPEAT", "RESUME", "RETURN", "SCIRC", "SEC", "SIGNAL", "SLIN", "SPL", "SPLINE", "SPTP", "SREAD", "STEP", "STRUC",
            "SWITCH", "SWRITE", "THEN", "TO", "TRIGGER", "TRUE", "UNTIL", "WAIT", "WHEN", "WHILE", "WITH",
        };

        private KeywordTable()
        {
        }

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static IKeywordTable Instance { get; } = new KeywordTable();

        /// <summary>
        /// All reserved words, in upper case.
        /// </summary>
        public static IEnumerable<string> AllKeywords => Keywords;

        /// <summary>
        /// Null gives false instead of an exception.
        /// </summary>
        public bool IsKeyword(string identifier) => identifier != null && Keywords.Contains(identifier);

        public bool AllowedAsModule(string identifier) => IsAllowedName(identifier);

        public bool AllowedAsVariable(string identifier) => IsAllowedName(identifier);

        public bool AllowedAsFunction(string identifier) => IsAllowedName(identifier);

        /// <summary>
        /// The pattern runs before the keyword test; "Loop" matches the pattern but is refused as
        /// LOOP, and null is refused at once.
        /// </summary>
        private bool IsAllowedName(string identifier) => identifier != null && IdentifierPattern.IsMatch(identifier) && !this.IsKeyword(identifier);
    }
}
