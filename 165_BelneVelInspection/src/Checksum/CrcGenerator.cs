/*
 * Feeds a whole byte array to a CRC-32 builder, reads the result, and formats it as eight
 * uppercase hex digits.
 */
namespace BelneVel.Inspection.Checksum
{
  public class CrcGenerator : ICrcGenerator
  {
    private readonly ICrc32Builder crcBuilder;

    public CrcGenerator(ICrc32Builder crc32Builder)
    {
      this.crcBuilder = crc32Builder;
    }

    public string GenerateCrc32(byte[] bytes)
    {
      this.crcBuilder.CalcCrc32(bytes, (uint)bytes.Length);
      uint crc = this.crcBuilder.ActualCrc32;
      // "X8" pads with leading zeros, e.g. 0x1A2B becomes "00001A2B".
      return crc.ToString("X8");
    }
  }
}
