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
    Bitfield
  };
}
