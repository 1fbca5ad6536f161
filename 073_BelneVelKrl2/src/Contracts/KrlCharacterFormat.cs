/*
 * A flag set of character formats. HexChar joins Hex 4 and Char 1 into 5, and Ascii, Number and
 * Hexadecimal are aliases.
 */
using System;

namespace BelneVel.Krl2.Contracts
{
  [Flags]
  public enum KrlCharacterFormat
  {
    Char = 1,
    Decimal = 2,
    Hex = 4,
    Binary = 8,
    HexChar = Hex | Char,
    BinaryChar = Binary | Char,
    DoubleQuote = 16,
    Ascii = Char,
    Number = Decimal,
    Hexadecimal = Hex
  }
}
