/*
 * Splits diagnosis user data that starts at an offset into UserStructure objects, with the
 * structure type chosen by the identifier. The base constructor copies the data from the offset to
 * the end into its own array.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public abstract class UserStructure
    {
        protected readonly byte[] Bytes;

        protected UserStructure(byte[] data, int offset)
        {
            var length = data.Length - offset;
            Bytes = new byte[length];
            Array.Copy(data, offset, Bytes, 0, length);
        }

        internal static IList<UserStructure> Parse(byte[] data, UserStructureIdentifier identifier, int offset)
        {
            var result = new List<UserStructure>();

            switch (identifier)
            {
                case UserStructureIdentifier.ChannelDiagnosis:
                    // Entries are six bytes and any remainder is ignored; e.g. 20 bytes at offset
                    // 6 give 14 / 6 = 2 entries and 2 leftover bytes.
                    var count = (data.Length - offset) / 6;
                    for (var i = 0; i < count; i++)
                    {
                        result.Add(new ChannelDiagnosisData(data.ReadByteArray(ref offset, 6)));
                    }
                    return result;

                case UserStructureIdentifier.ExtensibleChannelDiagnosis:
                case UserStructureIdentifier.ManufacturerExtensionChannelDiagnosis:
                    // Both identifiers produce one structure that covers the whole tail.
                    result.Add(new ExtChannelDiagnosis(data, offset));
                    break;

                default:
                    result.Add(new UnitTypeDiagnosis(data, offset));
                    break;
            }

            return result;
        }
    }
}
