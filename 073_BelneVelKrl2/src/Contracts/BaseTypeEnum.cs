namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An enumeration of all defined KRL base types.
    /// </summary>
    public enum BaseTypeEnum
    {
        /// <summary>
        /// No type has been assigned.
        /// </summary>
        None,

        /// <summary>
        /// The type has not been defined. Maybe not all file have been loaded.
        /// </summary>
        Unknown,

        /// <summary>
        /// A boolean type.
        /// </summary>
        Bool,

        /// <summary>
        /// A Char type.
        /// </summary>
        Char,

        /// <summary>
        /// An Integer type.
        /// </summary>
        Integer,

        /// <summary>
        /// A Real type.
        /// </summary>
        Real,

        /// <summary>
        /// A String type.
        /// </summary>
        String,

        /// <summary>
        /// A Frame type.
        /// </summary>
        Frame,

        /// <summary>
        /// A Pos type.
        /// </summary>
        Pos,

        /// <summary>
        /// An E3Pos type.
        /// </summary>
        E3Pos,

        /// <summary>
        /// An E6Pos type.
        /// </summary>
        E6Pos,

        /// <summary>
        /// An Axis type.
        /// </summary>
        Axis,

        /// <summary>
        /// An E3Axis type.
        /// </summary>
        E3Axis,

        /// <summary>
        /// An E6Axis type.
        /// </summary>
        E6Axis,

        /// <summary>
        /// A return value.
        /// </summary>
        Call_Stack,

        /// <summary>
        /// A numeric value whose exact type (INT or REAL) is not fixed.
        /// </summary>
        PrimitiveAtom,

        /// <summary>
        /// System structure types and integer variants the interpreter distinguishes.
        /// </summary>
        Struc,
        INTEGER,
        UNSIGNED_INTEGER,
        FDAT,
        LDAT,
        PDAT,
        LOAD,
        KRLMSG_T,
        CONTROLSTRUC,
        BASE_DATA,
        ENTRY_TYPE,
        ASYNCHRONOUS_PATH_FILE,
        Custom,
        Enum,
        Status,
        Turn,
        E6Pos_Base_PosRedu,

        /// <summary>
        /// Types another version of the variable provider tells apart.
        /// </summary>
        SIGNAL,
        EXT,
        POINT2,

        /// <summary>
        /// The upper-case names another version uses for the same types.
        /// </summary>
        CHAR = Char,
        INT = Integer,
        REAL = Real,
        BOOL = Bool,
        FRAME = Frame,
        AXIS = Axis,
        E6POS = E6Pos,
        E6AXIS = E6Axis,
        POS = Pos,
        STRING = String,
        Int = Integer
    }
}
