/*
 * Compares the checksum stored in a configuration with one recomputed from its content. It returns
 * a tuple of whether they match plus the recomputed value.
 */
using System;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.Inspection.Checksum
{
  public class ChecksumValidator : IChecksumValidator
  {
    private readonly IChecksumProvider checksumProvider;

    public ChecksumValidator(IChecksumProvider checksumProvider)
    {
      if (checksumProvider == null)
      {
        throw new ArgumentNullException(nameof(checksumProvider));
      }

      this.checksumProvider = checksumProvider;
    }

    public ChecksumValidator() : this(new ChecksumProvider()) { }

    public Tuple<bool, string> Validate(InspectionPlanConfiguration inspectionPlanConfig)
    {
      // The stored value is read before generation, which temporarily replaces Checksum.
      string loadedChecksum = inspectionPlanConfig.Checksum;
      string generatedChecksum = this.checksumProvider.GenerateChecksum(inspectionPlanConfig);

      // Ordinal, case-sensitive comparison: the generated value is uppercase hex, so a stored
      // "00ab12cd" does not match "00AB12CD".
      if (generatedChecksum == loadedChecksum)
      {
        return new Tuple<bool, string>(true, generatedChecksum);
      }

      // The recomputed value is returned even on mismatch.
      return new Tuple<bool, string>(false, generatedChecksum);
    }
  }
}
