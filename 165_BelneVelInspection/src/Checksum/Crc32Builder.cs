using System;
using System.Text;

namespace BelneVel.Inspection.Checksum
{
  /// <summary>
  /// Running CRC-32 (IEEE 802.3) of the checksum of inspection plans: each value is fed as its
  /// bytes, least significant first, to the CRC-32 of CoreUtil.
  /// </summary>
  public class Crc32Builder : ICrc32Builder
  {
    private readonly BelneVel.CoreUtil.Misc.Crc32Builder crc = new BelneVel.CoreUtil.Misc.Crc32Builder();

    public uint ActualCrc32 => this.crc.ActualCrc32;

    public void CalcCrc32(uint data) => this.Add(BitConverter.GetBytes(data));

    public void CalcCrc32(int data) => this.Add(BitConverter.GetBytes(data));

    public void CalcCrc32(float data) => this.Add(BitConverter.GetBytes(data));

    public void CalcCrc32(double data) => this.Add(BitConverter.GetBytes(data));

    public void CalcCrc32(byte[] data, uint dataLength)
    {
      if (data != null)
      {
        this.crc.CalcCrc32(data, Math.Min(dataLength, (uint)data.Length));
      }
    }

    public void CalcStringCrc32(string data) => this.Add(Encoding.UTF8.GetBytes(data ?? string.Empty));

    public void CalcUnicodeStringCrc32(string data) => this.Add(Encoding.Unicode.GetBytes(data ?? string.Empty));

    public void NewCrc32(uint startValue) => this.crc.NewCrc32(unchecked((int)startValue));

    private void Add(byte[] bytes) => this.crc.CalcCrc32(bytes, (uint)bytes.Length);
  }
}
