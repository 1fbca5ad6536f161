/*
 * Turns a module configuration, given as a hex string, into a flat list of result codes with one
 * DT_BYTE or DT_WORD entry per data item. CheckModule parses the hex pairs into bytes and walks
 * them one identifier at a time. Byte sequences that TranslatePaConfigToDataInfo recognises, with
 * CheckTable4's help, are skipped whole and add nothing. Special-format identifiers are expanded
 * either from their length bytes alone or, in the old mode, from their manufacturer data type
 * bytes through TranslateDataType. GetModuleCfgString separately pulls hex pairs out of a module
 * definition text, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Dtms.Profibus.TalmevioAnalyseTool.Model;

namespace BelneVel.Dtms.Profibus.TalmevioAnalyseTool.Extension
{
    public static class HandleExtension
    {
        // Constants
        const byte BySpecIoFormatMask = 192;
        const byte BySpecIoLengthMask = 63;
        /// <summary>
        /// Bit 6 of a length byte. When it is set, TranslateLengthByte emits DT_WORD entries and
        /// TranslateDpv1Definition doubles each item size.
        /// </summary>
        const byte ByFormatMask = 64;
        /// <summary>
        /// Bits 4-5 of an identifier. Zero marks the special format, which has extra length and
        /// manufacturer bytes; any other value marks a one-byte identifier.
        /// </summary>
        const byte ByIoTypeMask = 0x30;
        /// <summary>
        /// The low nibble of a special-format identifier, which CheckModule uses both for the
        /// manufacturer data length and to step past the identifier.
        /// </summary>
        const byte ByLengthMask = 0x0f;
        /// <summary>
        /// These are the two codes written into vResult; every entry this class produces is one of
        /// them.
        /// </summary>
        const byte DT_BYTE = 37;
        const byte DT_WORD = 103;

        /// <summary>
        /// Fills vResult with one code per data item of the configuration in sModDef. vResult is
        /// always a new list, and it stays empty for an empty or odd-length string. bOld chooses
        /// between expanding manufacturer data types and expanding length bytes only.
        /// Convert.ToByte throws FormatException if a pair is not hex.
        /// </summary>
        public static void CheckModule(bool bOld, String sModDef, out IList<byte> vResult)
        {
            vResult = new List<byte>();

            int nSize = sModDef.Length;

            if (nSize == 0)
            {
                //Empty strings must not be handled.
                return;
            }

            //the ModDef must have a length of multiple of 2 since only full bytes will be valid.
            if ((nSize % 2) != 0)
            {
                return;
            }

            // nModIdx is the byte offset of the current identifier. Every branch of the loop must
            // advance it, or the loop would never end.
            UInt32 nModIdx = 0;
            UInt32 nModLength = (uint)(nSize / 2);

            if (nModLength <= 0)
            {
                return;
            }

            List<byte> vecModDef = new List<byte>();

            //Now build a vector with the module-definitions inside.
            for (int i = 0; i < sModDef.Length; i += 2)
            {
                string hexValue = sModDef.Substring(i, 2);
                vecModDef.Add(Convert.ToByte(hexValue, 16));
            }


            // first translate the PA IO configuration
            while (nModIdx < nModLength)
            {
                // Setting this to true sends the current bytes to the general identifier parsing
                // below.
                bool bFoundMatching = false;

                // Each pass copies the bytes from nModIdx onward, so bySubBuffer[0] is the current
                // identifier and the later indexes are the bytes that follow it.
                byte[] bySubBuffer = vecModDef.Skip((int)nModIdx).ToArray();
                byte byByte = bySubBuffer[0];

                switch (byByte)
                {
                    // Zero bytes are one-byte fillers and are skipped without adding any output.
                    case 0x00:
                        ++nModIdx;
                        continue;

                    // These leading bytes can start a fixed pattern. A match consumes the whole
                    // pattern and adds no output; a miss falls back to the general parsing below.
                    case 0x41:
                    case 0x42:
                    case 0x82:
                    case 0x91:
                    case 0x92:
                    case 0x94:
                    case 0x96:
                    case 0x97:
                    case 0x99:
                    case 0x9E:
                    case 0xA1:
                    case 0xA4:
                    case 0xB4:
                    case 0xC1:
                    case 0xC2:
                        byte nProcLength;
                        // nModLength - nModIdx is the number of bytes left, which lets the pattern
                        // checks avoid reading past the end of the buffer.
                        if (TranslatePaConfigToDataInfo(bySubBuffer, nModLength - nModIdx, out nProcLength))
                        {
                            nModIdx += nProcLength;
                        }
                        else bFoundMatching = true;
                        break;

                    default:
                        bFoundMatching = true;
                        break;

                }// end switch

                if (bFoundMatching == true)
                {
                    byByte = bySubBuffer[0];
                    byte byIoType = (byte)(byByte & ByIoTypeMask);
                    byIoType = (byte)(byIoType >> 4);

                    // Trace: identifier 0x81 has IO type 0, so it is special format. Its low
                    // nibble is 1, giving dwLength 2, and its format is 2, meaning output only.
                    if (byIoType == 0x00)
                    {
                        // This is an manufacturer defined data format, so we read out the details
                        UInt32 dwLength = (uint)(byByte & ByLengthMask) + 1;
                        byte byFormat = (byte)((byByte & BySpecIoFormatMask) >> 6);

                        // Format 0 has no length bytes to translate, so nothing is added. For
                        // example, 0x03 moves nModIdx on by 3 + 2 = 5.
                        if (byFormat == 0x00)
                        {
                            // So this is a simple signal type definition
                            nModIdx += (uint)(bySubBuffer[0] & ByLengthMask);
                            nModIdx += ((bySubBuffer[0] & 0xC0) == 0xC0) ? 3 : (uint)2;
                            continue;
                        }
                        else
                        {
                            // Format 3 (input and output) carries two length bytes, output first
                            // and then input; formats 1 and 2 carry one length byte each.
                            int nLenBytes = (((byFormat & 3) == 3) ? 2 : 1);
                            if (nModLength >= nLenBytes + dwLength)
                            {
                                // The old mode expands the manufacturer data type bytes, while the
                                // new mode expands only the length byte or bytes.
                                if (true == bOld)
                                {
                                    TranslateDPConfigToDataInfoOld(bySubBuffer, dwLength, byFormat, nLenBytes, vResult);
                                }
                                else
                                {
                                    TranslateDPConfigToDataInfoNew(bySubBuffer, byFormat, nLenBytes, vResult);
                                }
                            }
                        }
                    }
                    // Trace: for 0x81 0x03 0x07 the step is 1 + 2 = 3 bytes, covering the
                    // identifier, one length byte and one manufacturer byte. Format 3 adds one
                    // more byte for the second length byte. Identifiers with a non-zero IO type
                    // are one byte long.
                    if ((bySubBuffer[0] & ByIoTypeMask) == 0x00)
                    {
                        // We have 2 extra bytes for the formats, so add them here
                        nModIdx += (uint)(bySubBuffer[0] & ByLengthMask);
                        nModIdx += ((bySubBuffer[0] & 0xC0) == 0xC0) ? 3 : (uint)2;
                    }
                    else
                    {
                        ++nModIdx;
                    }
                }
            }// end while
        }

        /// <summary>
        /// Copies the two characters after each 0x that appears once the first quoted substring has
        /// closed, and joins them. For example, Module"A",0x42,0x84 gives 4284. The scan starts at
        /// index 6, so the first six characters are never examined, and a string of six characters
        /// or fewer gives an empty result.
        /// </summary>
        public static String GetModuleCfgString(String sModDef)
        {
            int nSize = sModDef.Length;
            var sBuffer = new StringBuilder();

            EState enState = EState.EStart;

            for (int i = 6; i < nSize; ++i)
            {
                switch (enState)
                {
                    // Everything up to and inside the first pair of double quotes is skipped, so
                    // commas or 0x inside the quoted name are not taken.
                    case EState.EStart:
                        {
                            if (sModDef[i] == '\"')
                                enState = EState.EFoundStartQuote;

                            break;
                        }
                    case EState.EFoundStartQuote:
                        {
                            if (sModDef[i] == '\"')
                                enState = EState.EFoundEndQuote;

                            break;
                        }
                    // After the closing quote, a '0' starts a candidate hex literal; all other
                    // characters are ignored.
                    case EState.EFoundEndQuote:
                        {
                            if (sModDef[i] == '0')
                                enState = EState.EInCfgString;

                            break;
                        }
                    case EState.EInCfgString:
                        {
                            // The two characters are copied as they stand, without checking that
                            // they are hex digits. i += 2 plus the loop increment moves past them,
                            // and the state goes back to waiting for the next '0'.
                            if (sModDef[i] == 'x' && i + 2 < nSize)
                            {
                                sBuffer.Append(new char[] { sModDef[i + 1], sModDef[i + 2] });
                                i += 2;
                                enState = EState.EFoundEndQuote;
                            }

                            // A comma before any 'x' drops the candidate, so a plain 0 entry adds
                            // nothing.
                            if (sModDef[i] == ',')
                                enState = EState.EFoundEndQuote;

                            break;
                        }
                }
            }

            // NUL characters are removed from the result.
            return sBuffer.ToString().Replace("\0", "");
        }

        /// <summary>
        /// Decides whether a block code and its parameter byte form an accepted combination. 0x81
        /// always passes. 0x82 to 0x85 pass when any of their low 6, 1, 5 or 3 bits respectively is
        /// set, so 0x84 with 0x20 fails. Codes from 0x86 upward pass only when the output or input
        /// length code has bits 6-7 equal to binary 10, such as 0x84.
        /// </summary>
        private static bool CheckTable4(byte byBlockCode, byte byCycParId, byte byOutputLenCode, byte byInputLenCode)
        {
            switch (byBlockCode)
            {
                case 0x81:
                    return true;
                case 0x82:
                    if ((byCycParId & 0x01) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x02) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x04) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x08) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x10) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x20) != 0x00)
                    {
                        return true;
                    }
                    break;
                case 0x83:
                    if ((byCycParId & 0x01) != 0x00)
                    {
                        return true;
                    }
                    break;
                case 0x84:
                    if ((byCycParId & 0x01) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x02) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x04) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x08) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x10) != 0x00)
                    {
                        return true;
                    }
                    break;
                case 0x85:
                    if ((byCycParId & 0x01) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x02) != 0x00)
                    {
                        return true;
                    }
                    if ((byCycParId & 0x04) != 0x00)
                    {
                        return true;
                    }
                    break;
            }

            //  need at least 1 I/O
            if (byBlockCode >= 0x86)
            {
                //	new output length definition
                if ((byOutputLenCode & 0xC0) == 0x80)
                {
                    return true;
                }
                //	new input length definition
                if ((byInputLenCode & 0xC0) == 0x80)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a data type code to a type name and byte size, where size 0 means the size is not
        /// fixed. Unknown codes, 0 among them, give dtmSpecific with size 0. Each call makes a new
        /// BsDataType, so a caller may change NumOfBytes.
        /// </summary>
        private static BsDataType TranslateDataType(byte byDataType)
        {
            switch (byDataType)
            {
                case 0x01: // BOOLEAN
                    return new BsDataType("binary", 1);
                case 0x02: // INTEGER8
                    return new BsDataType("int", 1);
                case 0x03: // INTEGER16
                    return new BsDataType("int", 2);
                case 0x04: // INTEGER32
                    return new BsDataType("int", 4);
                case 0x05: // UNSIGNED8
                    return new BsDataType("byte", 1);
                case 0x06: // UNSIGNED16
                    return new BsDataType("unsigned", 2);
                case 0x07: // UNSIGNED32
                    return new BsDataType("unsigned", 4);
                case 0x08: // FLOAT
                    return new BsDataType("float", 4);
                case 0x09: // VISIBLE STRING
                    return new BsDataType("ascii", 0);
                case 0x0A: // OCTET STRING
                    return new BsDataType("hexString", 0);
                case 0x0B: // TIME OF DAY
                    return new BsDataType("date", 7);
                case 0x0C: // TIME DIFFERENCE
                    return new BsDataType("time", 4);
                case 0x0D: // DURATION
                    return new BsDataType("duration", 4);
                case 0x0E: // DATE
                    return new BsDataType("hexString", 0);
                default:
                    return new BsDataType("dtmSpecific", 0);
            }
        }

        /// <summary>
        /// Emits entries from the length bytes only. The output length byte is p[1], and the input
        /// length byte is p[numLengthBytes], which is p[1] for input only and p[2] when both
        /// directions are present.
        /// </summary>
        private static void TranslateDPConfigToDataInfoNew(byte[] p, byte byIoType, int numLengthBytes, IList<byte> vResult)
        {
            if ((byIoType & 0x02) == 0x02)
            {
                byte byOutputLenByte = p[1];
                TranslateLengthByte(byOutputLenByte, vResult);
            }
            if ((byIoType & 0x01) == 0x01)
            {
                byte byInputLenByte = p[numLengthBytes];
                TranslateLengthByte(byInputLenByte, vResult);
            }
        }

        /// <summary>
        /// Reads the length bytes at the same places as the new variant. It then takes the item
        /// sizes from the manufacturer data type bytes that begin at p[nLenBytes + 1].
        /// </summary>
        private static void TranslateDPConfigToDataInfoOld(byte[] p, UInt32 nManufDataLength, byte byIoType, int nLenBytes, IList<byte> vResult)
        {
            if ((byIoType & 0x02) == 0x02)
            {
                byte byOutputLenByte = p[1];
                // Only bit 6 is kept, so byFormat is 0 or 64 and is later tested only for being
                // non-zero.
                byte byFormat = (byte)(byOutputLenByte & ByFormatMask);
                // The length is the low six bits plus one, so 0x03 gives 4 bytes.
                byte byLength = (byte)((byOutputLenByte & 0x3F) + 1);
                TranslateDpv1Definition(p.Skip(nLenBytes + 1).ToArray(), nManufDataLength, byFormat, byLength, vResult);
            }

            if ((byIoType & 0x01) == 0x01)
            {
                byte byInputLenByte = p[nLenBytes];
                byte byFormat = (byte)(byInputLenByte & ByFormatMask);
                byte byLength = (byte)((byInputLenByte & 0x3F) + 1);
                TranslateDpv1Definition(p.Skip(nLenBytes + 1).ToArray(), nManufDataLength, byFormat, byLength, vResult);
            }
        }

        /// <summary>
        /// Reads one data type code per manufacturer byte and adds entries until byLength bytes are
        /// covered or nManufDataLength codes have been read. Trace with byLength 4, format 0 and
        /// codes 0x06, 0x05: the first code is 2 bytes, which leaves 2 and adds DT_WORD. The second
        /// code is 1 byte, which adds DT_BYTE and brings numBytes to 3.
        /// </summary>
        private static void TranslateDpv1Definition(byte[] bySubBuffer, UInt32 nManufDataLength, int byFormat, int byLength, IList<byte> vResult)
        {
            int numBytes = 0;
            int numLeft = byLength;
            for (int i = 0; i < nManufDataLength && (0 < numLeft); ++i)
            {
                byte byDataType = 0;
                // With an empty buffer the code stays 0, which maps to dtmSpecific with size 0 and
                // so takes the whole remaining length as bytes.
                if (bySubBuffer.Any())
                {
                    byDataType = bySubBuffer[i];
                }

                BsDataType map = TranslateDataType(byDataType);

                // A variable-size type takes everything that is left without lowering numLeft.
                // With format 0, numBytes then reaches byLength and the loop ends.
                if (map.NumOfBytes == 0)
                {
                    // the byte-length was not set, it has to be extracted from format information
                    map.NumOfBytes = numLeft;
                }
                else if (map.NumOfBytes > numLeft)
                {
                    // length of format is larger than the actual length, so the size is set to byLength,
                    // and the datatype is set to hexstring
                    map.NumOfBytes = numLeft;
                    // Code 10 maps to the octet-string type, so the clamped item is emitted as
                    // single bytes below.
                    byDataType = 10;
                }
                else
                {
                    numLeft -= map.NumOfBytes;
                }

                // A non-zero format doubles each size, so a 2-byte item counts as 4 and numBytes
                // rises toward byLength twice as fast.
                if (byFormat != 0x00)
                {
                    map.NumOfBytes = map.NumOfBytes * 2;
                }

                // Codes 0 and 1, strings, code 14 and higher codes emit one DT_BYTE per byte. A
                // 2-byte unsigned emits one DT_WORD, and any other type emits a single DT_BYTE.
                // Because doubling comes first, an unsigned16 under a non-zero format has size 4
                // and gets one DT_BYTE.
                if (0x01 >= byDataType
                    || 0x09 == byDataType
                    || 0x0A == byDataType
                    || 14 == byDataType // enDataType.type_date
                    || 14 < byDataType)
                {
                    for (byte j = 0; j < map.NumOfBytes; ++j)
                    {
                        vResult.Add(DT_BYTE);
                    }
                }
                else if (map.DataType == "unsigned" && 2 == map.NumOfBytes)
                {
                    vResult.Add(DT_WORD);
                }
                else
                {
                    vResult.Add(DT_BYTE);
                }

                numBytes += map.NumOfBytes;

                if (numBytes >= byLength)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Adds as many entries as the low six bits plus one, all DT_WORD when bit 6 is set and
        /// DT_BYTE otherwise. For example, 0x41 gives two DT_WORD and 0x03 gives four DT_BYTE.
        /// </summary>
        private static void TranslateLengthByte(byte byLenByte, IList<byte> vResult)
        {
            bool bDefaultFormat = (byLenByte & ByFormatMask) != 0;
            byte byLength = (byte)((byLenByte & 0x3F) + 1);
            byte byDefaultType = bDefaultFormat ? DT_WORD : DT_BYTE;
            for (int i = 0; i < byLength; i++)
            {
                vResult.Add(byDefaultType);
            }
        }

        /// <summary>
        /// Tests whether the bytes at p start one of a fixed set of sequences. On a match it
        /// returns true and sets pbyProcessedLength to the sequence length, from 1 to 5. dwBuffLen
        /// is the number of bytes left, and each case checks it before reading p[1] or later. With
        /// no match it returns false with length 0.
        /// </summary>
        private static bool TranslatePaConfigToDataInfo(byte[] p, UInt32 dwBuffLen, out byte pbyProcessedLength)
        {
            /* Init output parameter */
            pbyProcessedLength = 0;
            /* Init return value */
            bool fMatch = false;
            byte myByte = p[0];
            switch (myByte)
            {
                case 0x00:
                    {
                        pbyProcessedLength = 1;
                        return true;
                    }
                // Matches only the exact three bytes 0x41 0x84 0x85.
                case 0x41:
                    {
                        if ((3 <= dwBuffLen) && (p[1] == 0x84) && (p[2] == 0x85))
                        {
                            fMatch = true;
                            pbyProcessedLength = 3;
                        }
                    }
                    break;

                // When p[2] is 0x81, 0x83 or 0x85, specific values are required in p[1] and p[3];
                // for any other p[2], CheckTable4 decides alone. For example, 0x42 0x84 0x81 0x81
                // consumes 4 bytes because CheckTable4 always accepts block code 0x81.
                case 0x42:
                    {
                        if (4 <= dwBuffLen)
                        {
                            if (p[2] == 0x81)
                            {
                                if ((p[1] == 0x84) && (p[3] == 0x81))
                                {
                                    // In this input-side pattern, p[1] is passed as the input
                                    // length code and the output code is 0.
                                    fMatch = CheckTable4(p[2], p[3], 0x00, p[1]);
                                }
                            }
                            else if (p[2] == 0x83)
                            {
                                if ((p[1] == 0x81) && (p[3] == 0x81))
                                {
                                    fMatch = CheckTable4(p[2], p[3], 0x00, p[1]);
                                }
                            }
                            else if (p[2] == 0x85)
                            {
                                if ((p[1] == 0x84) && (p[3] == 0x81))
                                {
                                    fMatch = CheckTable4(p[2], p[3], 0x00, p[1]);
                                }
                            }
                            else
                            {
                                fMatch = CheckTable4(p[2], p[3], 0x00, p[1]);
                            }
                        }
                        if (fMatch)
                        {
                            pbyProcessedLength = 4;
                        }
                    }
                    break;

                case 0x82:
                    {
                        if (4 <= dwBuffLen)
                        {
                            if (p[2] == 0x82)
                            {
                                if ((p[1] == 0x84) && (p[3] == 0x82))
                                {
                                    // In this output-side pattern, p[1] is passed as the output
                                    // length code and the input code is 0.
                                    fMatch = CheckTable4(p[2], p[3], p[1], 0x00);
                                }
                            }
                            else if (p[2] == 0x84)
                            {
                                if ((p[1] == 0x81) && (p[3] == 0x82))
                                {
                                    fMatch = CheckTable4(p[2], p[3], p[1], 0x00);
                                }
                            }
                            else
                            {
                                fMatch = CheckTable4(p[2], p[3], p[1], 0x00);
                            }
                            if (fMatch)
                            {
                                pbyProcessedLength = 4;
                            }
                        }
                    }
                    break;

                // These are single-byte sequences, which match whenever at least one byte is left.
                case 0x91:
                case 0x94:
                case 0xA1:
                case 0xA4:
                case 0xB4:
                    {
                        if (1 <= dwBuffLen)
                        {
                            fMatch = true;
                            pbyProcessedLength = 1;
                        }
                    }
                    break;

                // These are two-byte sequences whose second byte must be 0xA4.
                case 0x92:
                case 0x96:
                case 0x97:
                case 0x99:
                    {
                        if ((2 <= dwBuffLen) && (p[1] == 0xA4))
                        {
                            fMatch = true;
                            pbyProcessedLength = 2;
                        }
                    }
                    break;

                case 0x9E:
                    {
                        if ((2 <= dwBuffLen) && (p[1] == 0xA9))
                        {
                            fMatch = true;
                            pbyProcessedLength = 2;
                        }
                    }
                    break;

                // The listed triples go to CheckTable4 with block code 0x84. Each listed p[3] has
                // at least one of its low five bits set, so these triples always match.
                case 0xC1:
                    {
                        if (4 <= dwBuffLen)
                        {
                            if ((p[1] == 0x80) && (p[2] == 0x84) && (p[3] == 0x85))
                            {
                                fMatch = true;
                            }
                            else if ((p[1] == 0x81) && (p[2] == 0x84) && (p[3] == 0x85))
                            {
                                fMatch = true;
                            }
                            else if ((((p[1] == 0x81) && (p[2] == 0x81) && (p[3] == 0x83))
                                || ((p[1] == 0x81) && (p[2] == 0x82) && (p[3] == 0x92))
                                || ((p[1] == 0x81) && (p[2] == 0x84) && (p[3] == 0x93))
                                || ((p[1] == 0x81) && (p[2] == 0x81) && (p[3] == 0x8C))
                                || ((p[1] == 0x81) && (p[2] == 0x84) && (p[3] == 0x9C))
                                || ((p[1] == 0x83) && (p[2] == 0x86) && (p[3] == 0x9F)))
                            )
                            {
                                fMatch = CheckTable4(0x84, p[3], p[1], p[2]);
                            }
                        }
                        if (fMatch)
                        {
                            pbyProcessedLength = 4;
                        }
                    }
                    break;

                // In these five-byte sequences, p[3] is the block code, p[4] its parameter byte,
                // and p[1] and p[2] the output and input length codes. For block codes 0x82, 0x84
                // and 0x85 only the listed combinations are checked; any other block code is
                // decided by CheckTable4 alone.
                case 0xC2:
                    {
                        if (5 <= dwBuffLen)
                        {
                            switch (p[3])
                            {
                                case 0x82:
                                    {
                                        if (p[1] == 0x84)
                                        {
                                            if (((p[2] == 0x86) && (p[4] == 0xA3))
                                                || ((p[2] == 0x82) && (p[4] == 0x92))
                                                || ((p[2] == 0x89) && (p[4] == 0xB3))
                                                || ((p[2] == 0x84) && (p[4] == 0x8C))
                                                || ((p[2] == 0x87) && (p[4] == 0x9C)))
                                            {
                                                fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                            }
                                        }
                                        else if (p[1] == 0x89)
                                        {
                                            if ((p[2] == 0x8E) && (p[4] == 0xBF))
                                            {
                                                fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                            }
                                        }
                                    }
                                    break;
                                case 0x84:
                                    {
                                        if (p[1] == 0x81)
                                        {
                                            if (((p[2] == 0x81) && (p[4] == 0x83))
                                                || ((p[2] == 0x82) && (p[4] == 0x92))
                                                || ((p[2] == 0x84) && (p[4] == 0x93))
                                                || ((p[2] == 0x81) && (p[4] == 0x8C))
                                                || ((p[2] == 0x84) && (p[4] == 0x9C)))
                                            {
                                                fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                            }
                                        }
                                        else if (p[1] == 0x83)
                                        {
                                            if ((p[2] == 0x86) && (p[4] == 0x9F))
                                            {
                                                fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                            }
                                        }
                                    }
                                    break;
                                case 0x85:
                                    {
                                        if ((p[1] == 0x80) && (p[2] == 0x84) && (p[4] == 0x83))
                                        {
                                            fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                        }
                                        else if ((p[1] == 0x81) && (p[2] == 0x84) && (p[4] == 0x87))
                                        {
                                            fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                        }
                                    }
                                    break;

                                default:
                                    fMatch = CheckTable4(p[3], p[4], p[1], p[2]);
                                    break;
                            }
                        }
                        if (fMatch)
                        {
                            pbyProcessedLength = 5;
                        }
                    }
                    break;

                // Leading bytes that are not in this table never match.
                default:
                    return false;
            }// end switch (wsSubBuffer[0])

            return fMatch;
        }
    }
}
