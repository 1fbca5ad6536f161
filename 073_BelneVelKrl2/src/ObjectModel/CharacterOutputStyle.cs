/*
 * Flag values for how a character is written out; members can be combined with bitwise OR.
 */
using System;
namespace BelneVel.Krl2.ObjectModel
{
	[Flags]
	public enum CharacterOutputStyle
	{
		Char = 0x01,

		Decimal = 0x02,

		Hex = 0x04,

        Binary = 0x08,

        /// <summary>
        /// Equals 0x05 (0x04 | 0x01), meaning hexadecimal output together with the character form.
        /// </summary>
        HexChar = CharacterOutputStyle.Hex | CharacterOutputStyle.Char,

        BinaryChar = CharacterOutputStyle.Binary | CharacterOutputStyle.Char
	}
}
