using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Flags: combine with bitwise OR, for example Decl | Const equals 5.
    /// </summary>
    [Flags]
    public enum VariableModifiers
    {
        None = 0,
        /// <summary>The name another version of the model gives a typed declaration (DECL).</summary>
        Type = 1,

        Decl = 1,
        Global = 2,
        Const = 4,
        DeclGlobal = Decl | Global,
        DeclConst = Decl | Const,
        Public = 8,
        Readwrite = 16,
        Extern = 32
    }
}
