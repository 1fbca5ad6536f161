namespace Syritia.SignalConnection
{
  /// <summary>
  /// IEC 61131 data type of a connectable signal.
  /// </summary>
  public enum IecType
  {
    Unknown,
    Bool,
    Byte,
    Word,
    DWord,
    LWord,
    SInt,
    Int,
    DInt,
    LInt,
    USInt,
    UInt,
    UDInt,
    ULInt,
    Real,
    LReal,
  }
}
