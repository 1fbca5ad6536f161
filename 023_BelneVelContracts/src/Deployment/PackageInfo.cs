/*
 * Identifies a deployment package: its id, the project it carries, and the cell and device it
 * targets, serializable as a data contract. Constructors either generate a Guid id or take one,
 * validate their arguments and copy the target device's Id and CellId. A copy constructor
 * duplicates an existing package. Equality and hashing use CellId, DeviceId, PackageId and
 * ProjectInfo together, and the == and != operators route through Equals so that all of them
 * agree.
 */
namespace BelneVel.Contracts.Deployment {
  using System;
  using System.Globalization;
  using System.Runtime.Serialization;
  using CoreUtil.Attributes;
  using DeviceInfoService;
  [DataContract(Namespace = "BelneVel.Contracts")]
  public class PackageInfo : IEquatable<PackageInfo> {
    private string cellId;
    private string deviceId;
    private string packageId;
    private ProjectInfo projectInfo;
    private string fileContainerName;
    public PackageInfo() { }

    /// <summary>
    /// Generates a fresh random Guid as the package id, so two packages built from the same project
    /// and device differ in PackageId and do not compare equal.
    /// </summary>
    public PackageInfo(ProjectInfo projectInfo, DeviceInfo targetDevice)
      : this(Guid.NewGuid().ToString(), projectInfo, targetDevice) { }

    [UseAsMockUp]
    public PackageInfo(Guid packageId, ProjectInfo projectInfo, DeviceInfo targetDevice)
      : this(packageId.ToString(), projectInfo, targetDevice) { }

    /// <summary>
    /// Null or whitespace-only ids are rejected; for example, "  " trims to length 0 and throws
    /// ArgumentException. Only Id and CellId are taken from targetDevice, which is not kept, and
    /// FileContainerName stays null.
    /// </summary>
    public PackageInfo(
          string packageId, ProjectInfo projectInfo, DeviceInfo targetDevice) {
      if(packageId == null) {
        throw new ArgumentNullException("packageId");
      }

      if(packageId.Trim().Length == 0) {
        throw new ArgumentException("Id is not valid!", "packageId");
      }

      if(projectInfo == null) {
        throw new ArgumentNullException("projectInfo");
      }

      if(targetDevice == null) {
        throw new ArgumentNullException("targetDevice");
      }

      PackageId = packageId;
      ProjectInfo = projectInfo;
      DeviceId = targetDevice.Id;
      CellId = targetDevice.CellId;
    }

    /// <summary>
    /// Copies the ids directly but builds a new ProjectInfo from the source's, so the copy does not
    /// hold the same ProjectInfo reference. FileContainerName is not copied.
    /// </summary>
    public PackageInfo(PackageInfo packageInfo) {
      if(packageInfo == null) {
        throw new ArgumentNullException("packageInfo");
      }

      PackageId = packageInfo.PackageId;
      ProjectInfo = new ProjectInfo(packageInfo.ProjectInfo);
      DeviceId = packageInfo.DeviceId;
      CellId = packageInfo.CellId;
    }

    [DataMember]
    public string CellId {
      [ExcludeFromAutomaticTest] get { return cellId; }
      [ExcludeFromAutomaticTest] set { cellId = value; }
    }

    [DataMember]
    public string DeviceId {
      [ExcludeFromAutomaticTest] get { return deviceId; }
      [ExcludeFromAutomaticTest] set { deviceId = value; }
    }

    /// <summary>
    /// IsRequired makes DataContractSerializer fail deserialization when PackageId is absent from
    /// the incoming data.
    /// </summary>
    [DataMember(IsRequired = true)]
    public string PackageId {
      [ExcludeFromAutomaticTest] get { return packageId; }
      [ExcludeFromAutomaticTest] set { packageId = value; }
    }

    [DataMember]
    public ProjectInfo ProjectInfo {
      [ExcludeFromAutomaticTest] get { return projectInfo; }
      [ExcludeFromAutomaticTest] set { projectInfo = value; }
    }

    /// <summary>
    /// FileContainerName takes no part in Equals, GetHashCode or the copy constructor, so two
    /// packages that differ only here count as equal.
    /// </summary>
    [DataMember]
    public string FileContainerName {
      [ExcludeFromAutomaticTest] get { return fileContainerName; }
      [ExcludeFromAutomaticTest] set { fileContainerName = value; }
    }

    /// <summary>
    /// The ReferenceEquals check comes first, so two nulls give true and the null test never calls
    /// back into this operator. Equals(object) and Equals(PackageInfo) use != on their argument and
    /// rely on this.
    /// </summary>
    public static bool operator ==([CanBeNull] PackageInfo packageInfo1, [CanBeNull] PackageInfo packageInfo2) {
      if(ReferenceEquals(packageInfo1, packageInfo2)) {
        return true;
      }

      if(ReferenceEquals(packageInfo1, null) || ReferenceEquals(packageInfo2, null)) {
        return false;
      }

      return packageInfo1.Equals(packageInfo2);
    }

    public static bool operator !=([CanBeNull] PackageInfo packageInfo1, [CanBeNull] PackageInfo packageInfo2) {
      return !(packageInfo1 == packageInfo2);
    }

    /// <summary>
    /// The as-cast yields null for any other type, so comparing with a non-PackageInfo object
    /// returns false, while subclasses are accepted.
    /// </summary>
    public override bool Equals([CanBeNull] object obj) {
      var packageInfo = obj as PackageInfo;
      return packageInfo != null && Equals(packageInfo);
    }

    /// <summary>
    /// XORs the hash codes of whichever of the four compared fields are non-null and skips the null
    /// ones, so a package with all four null hashes to 0.
    /// </summary>
    [return: Range(int.MinValue, int.MaxValue)]
    public override int GetHashCode() {
      Int32 instance = 0;
      if(CellId != null) {
        instance ^= CellId.GetHashCode();
      }

      if(PackageId != null) {
        instance ^= PackageId.GetHashCode();
      }

      if(DeviceId != null) {
        instance ^= DeviceId.GetHashCode();
      }

      if(ProjectInfo != null) {
        instance ^= ProjectInfo.GetHashCode();
      }

      return instance;
    }
    /// <summary>
    /// Uses the invariant culture so the text does not vary with machine settings. Null fields
    /// print empty, e.g. "p1 C:c1 D:d1 P:" when ProjectInfo is null.
    /// </summary>
    public override string ToString() {
      return string.Format(
            CultureInfo.InvariantCulture,
            "{0} C:{1} D:{2} P:{3}", PackageId, CellId, DeviceId, ProjectInfo);
    }

    /// <summary>
    /// Compares the four fields one by one with ordinal string equality. A null field matches only
    /// a null on the other side, a non-null field must Equals the other's value, and a null other
    /// returns false.
    /// </summary>
    public bool Equals([CanBeNull] PackageInfo other) {
      if(other != null) {
        if(CellId == null && other.CellId != null) {
          return false;
        }

        if(DeviceId == null && other.DeviceId != null) {
          return false;
        }

        if(PackageId == null && other.PackageId != null) {
          return false;
        }

        if(ProjectInfo == null && other.ProjectInfo != null) {
          return false;
        }

        if((CellId == null || CellId.Equals(other.CellId)) &&
              (DeviceId == null || DeviceId.Equals(other.DeviceId)) &&
              (PackageId == null || PackageId.Equals(other.PackageId)) &&
              (ProjectInfo == null || ProjectInfo.Equals(other.ProjectInfo))) {
          return true;
        }
      }

      return false;
    }
  }
}
