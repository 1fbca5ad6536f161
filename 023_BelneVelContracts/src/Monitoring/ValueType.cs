namespace BelneVel.Contracts.Monitoring
{
  /// <summary>
  /// Adding members anywhere except at the end changes the numbers of the members after them.
  /// </summary>
  [System.Serializable]
  public enum ValueType
  {
    Bool ,
    Char,
    UChar,
    Short,
    UShort,
    Int,
    UInt,
    Int64,
    UInt64,
    Float,
    Double,
    String,
    StdString,
    Enum,
    Bitfield,

    // Names the diagnosis monitor (148) uses: the same kinds under other names, and two kinds of its own.
    BitField = Bitfield,
    Byte = UChar,
    Word = UShort,
    Dword = UInt,
    Lword = UInt64,
    SByte = Char,
    Long = Int64,
    BoolPoint = Bool,
    IntPoint = Short,
    DIntPoint = Int,
    RealPoint = Float,
    LRealPoint = Double,
    CharPoint = Char,
    StringPoint = String,
    EnumPoint = Enum,
    Reserved = 15,
    EnumPoint2 = 16
  };
}
