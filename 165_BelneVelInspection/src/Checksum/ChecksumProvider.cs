/*
 * Computes a checksum of an inspection plan configuration. The helper blanks its identity fields,
 * the serializer turns it into bytes, and a CRC-32 over those bytes is formatted as eight hex
 * digits. The helper then puts the blanked values back. The parameterless constructor wires in the
 * concrete helper and serializer.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.Inspection.Checksum
{
  public class ChecksumProvider : IChecksumProvider
  {
    private readonly IChecksumHelper checksumHelper;
    private readonly ISerializer serializer;

    public ChecksumProvider(IChecksumHelper checksumHelper, ISerializer serializer)
    {
      this.serializer = serializer;
      this.checksumHelper = checksumHelper;
    }

    public ChecksumProvider() : this(new ChecksumHelper(), new Serializer()) { }

    public string GenerateChecksum(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      // The caller's configuration is mutated in place from here until the Restore call.
      this.checksumHelper.PrepareConfigurationForSerialization(inspectionPlanConfiguration);

      var bytes = this.serializer.SerializeInspectionPlanConfiguration(inspectionPlanConfiguration);
      // Each call gets its own builder instance, so no builder is shared between calls.
      var crcGenerator = new CrcGenerator(new Crc32Builder());
      string checksum = crcGenerator.GenerateCrc32(bytes);

      this.checksumHelper.RestoreInspectionPlanConfiguration(inspectionPlanConfiguration);

      return checksum;
    }
  }
}
