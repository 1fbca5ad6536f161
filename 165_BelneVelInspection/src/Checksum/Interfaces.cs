/*
 * Declares the contracts of the checksum pipeline: helper, provider, validator, CRC builder,
 * generator and serializer. ChecksumProvider and ChecksumValidator accept substitutes for these
 * through their constructors.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.Inspection.Checksum
{
  internal enum CrcBounds
  {
    MaxCrcDataLen = 4096
  }

  public interface IChecksumHelper
  {
    void PrepareConfigurationForSerialization(InspectionPlanConfiguration inspectionPlanConfiguration);

    void RestoreInspectionPlanConfiguration(InspectionPlanConfiguration inspectionPlanConfiguration);
  }

  public interface IChecksumProvider
  {
    string GenerateChecksum(InspectionPlanConfiguration inspectionPlanConfiguration);
  }

  public interface IChecksumValidator
  {
    /// <summary>
    /// Item1 tells whether the stored and recomputed checksums match; Item2 is the recomputed
    /// checksum.
    /// </summary>
    System.Tuple<bool, string> Validate(InspectionPlanConfiguration inspectionPlanConfig);
  }

  /// <summary>
  /// Overloads feed values of different types into a running CRC, read through ActualCrc32.
  /// NewCrc32 starts from a given value. The attributes mark arguments that may be zero, negative,
  /// null or empty.
  /// </summary>
  public interface ICrc32Builder
  {
    uint ActualCrc32 { get; }

    void CalcCrc32([BelneVel.CoreUtil.Attributes.CanBeZero] uint data);

    void CalcCrc32([BelneVel.CoreUtil.Attributes.CanBeZero] [BelneVel.CoreUtil.Attributes.CanBeNegative] int data);

    void CalcCrc32(float data);

    void CalcCrc32(double data);

    /// <summary>
    /// Only this overload is used by CrcGenerator.
    /// </summary>
    void CalcCrc32([BelneVel.CoreUtil.Attributes.CanBeNull] byte[] data, [BelneVel.CoreUtil.Attributes.CanBeZero] uint dataLength);

    void CalcStringCrc32([BelneVel.CoreUtil.Attributes.CanBeEmpty] string data);

    void CalcUnicodeStringCrc32([BelneVel.CoreUtil.Attributes.CanBeEmpty] string data);

    void NewCrc32([BelneVel.CoreUtil.Attributes.CanBeZero] uint startValue);
  }

  public interface ICrcGenerator
  {
    string GenerateCrc32(byte[] bytes);
  }

  public interface ISerializer
  {
    byte[] SerializeInspectionPlanConfiguration(InspectionPlanConfiguration inspectionPlanConfiguration);
  }
}
