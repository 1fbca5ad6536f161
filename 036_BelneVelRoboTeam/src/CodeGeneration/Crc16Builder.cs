namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// CRC-16 (CCITT polynomial 0x1021, start value 0xFFFF) over a block of bytes, as the safety connection
    /// chains carry it.
    /// </summary>
    public static class Crc16Builder
    {
        public static ushort BuildCrc16(byte[] block, int offset, int length)
        {
            ushort crc = 0xFFFF;
            for (var i = offset; i < offset + length; i++)
            {
                crc ^= (ushort)(block[i] << 8);
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }

            return crc;
        }
    }
}
