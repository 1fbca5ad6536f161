namespace BelneVel.Krl
{
    public enum OutputStyle
    {
        /// <summary>
        /// Unlike CharacterOutputStyle, these are plain values and cannot be combined.
        /// </summary>
        Hex = 0,
        Decimal = 1,
        Binary = 2,
        // Names used by the MadaConfiguration code.
        BinaryLiteral = Binary,
        Default = Decimal,
        ForceOutputOfDefaultValue = Decimal,
        AlwaysArrayStyle = Decimal,
        // Names used by the MadaConfig code.
        HexadecimalNotation = Hex,
        Definition = Decimal
    }
}
