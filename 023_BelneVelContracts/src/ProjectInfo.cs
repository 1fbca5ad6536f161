using System;
using System.Globalization;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Contracts
{
  /// <summary>
  /// Information about a robot project.
  /// </summary>
  [DataContract(Namespace = "BelneVel.Contracts")]
  public class ProjectInfo : IEquatable<ProjectInfo>
  {
    #region properties
    /// <summary>
    /// Date and time of project activation.
    /// </summary>
    [DataMember]
    public DateTime ActivationDate
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Date and time of last project change. 
    /// </summary>
    [DataMember]
    public DateTime ChangedDate
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Free text description of the project.
    /// May be null or an empty string if there is no description.
    /// </summary>
    [DataMember]
    public string Description
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Identifies the device where the project directory is located.
    /// </summary>
    public string DeviceId
    {
      // Without a DataMember attribute this value is not serialized, so it is lost when the object
      // crosses the service boundary and is null on the receiving side.
      get;
      set;
    }

    /// <summary>
    /// True if project is pinned, false otherwise.
    /// </summary>
    [DataMember]
    public bool IsPinned
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Name of the project. 
    /// Shall be used for display only. 
    /// The project shall be referenced by its <see cref="ProjectId"/>.
    /// May be null or an empty string.
    /// </summary>
    [DataMember]
    public string Name
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Project Identifier.
    /// The identifier is to be used for all technical purposes.
    /// </summary>
    [DataMember(IsRequired = true)]
    public Guid ProjectId
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Version number of the project.
    /// Will be increment with each saved change.
    /// </summary>
    [DataMember(IsRequired = true)]
    public Version Version
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Project type.
    /// </summary>
    [DataMember(IsRequired = false)]
    public ProjectType ProjectType
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Project path.
    /// Identifies the storage location of the project directory.
    /// May be null or an empty string depending on the storage location type.
    /// </summary>
    public string Path
    {
      // Like DeviceId, Path carries no DataMember attribute and does not survive serialization.
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set; 
    }

    #region markup
    /// <summary>
    /// Time in seconds, remaining to project leasetime.
    /// It is 0 if lease time not set.
    /// </summary>
    [DataMember(IsRequired = false)]
    public int ProjectLeaseTime
    {
      [ExcludeFromAutomaticTest]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }
    #endregion
    #endregion properties

    #region constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ProjectInfo()
    {
    }

    /// <summary>
    /// Constructor with no name assigned.
    /// </summary>
    /// <param name="projectId">identifier of the project</param>
    /// <param name="version">version number of the project</param>
    [UseAsMockUp]
    public ProjectInfo(Guid projectId, Version version)
      : this(string.Empty, projectId, version)
    {
    }

    /// <summary>
    /// Constructor with all data values necessary to set.    
    /// </summary>
    /// <param name="name">name of the project without path information (may be an empty string)</param>
    /// <param name="projectId">identifier of the project</param>
    /// <param name="version">version number of the project</param>
    public ProjectInfo([CanBeEmpty] string name, Guid projectId, Version version)
    {
      // Name may be empty but not null, so ToString and Equals see a real string for objects built
      // here.
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }

      if (version == null)
      {
        throw new ArgumentNullException("version");
      }

      Name = name;
      ProjectId = projectId;
      Version = version;
    }
    #endregion constructors

    #region public methods

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="projectInfo">project information to copy</param>
    public ProjectInfo(ProjectInfo projectInfo)
    {
      if (projectInfo == null)
      {
        throw new ArgumentNullException("projectInfo");
      }

      ActivationDate = projectInfo.ActivationDate;
      ChangedDate = projectInfo.ChangedDate;
      Description = projectInfo.Description;
      DeviceId = projectInfo.DeviceId;
      IsPinned = projectInfo.IsPinned;
      Name = projectInfo.Name;
      Path = projectInfo.Path;
      ProjectId = projectInfo.ProjectId;
      // The version is copied into a new instance so that changing the copy's version fields never
      // alters the source; all other members are values or strings.
      Version = projectInfo.Version != null ? new Version(projectInfo.Version) : null;
      ProjectType = projectInfo.ProjectType;
      ProjectLeaseTime = projectInfo.ProjectLeaseTime;
    }
    #region eq/neq
    /// <summary>
		/// Compares the argument against this project info instance.
		/// </summary>
    /// <param name="projectInfo1"></param>
		/// <param name="projectInfo2"></param>
		/// <returns>true if both are equal, false otherwise</returns>
    public static bool operator == ([CanBeNull] ProjectInfo projectInfo1, [CanBeNull] ProjectInfo projectInfo2)
		{
			// The null checks use ReferenceEquals because writing projectInfo1 == null here would
			// call this operator again and recurse without end.
			if (ReferenceEquals(projectInfo1, projectInfo2))
			{
				// also equal if references are equal or (null, null)
				return true;
			}

			if (ReferenceEquals(projectInfo1, null) || ReferenceEquals(projectInfo2, null))
			{
				return false;
			}

			return projectInfo1.Equals(projectInfo2);
		}

    /// <summary>
		/// Compares the argument against this object instance.
		/// </summary>
    /// <param name="projectInfo1"></param>
		/// <param name="projectInfo2"></param>
		/// <returns>true if both are different, false otherwise.</returns>
    public static bool operator != ([CanBeNull] ProjectInfo projectInfo1, [CanBeNull] ProjectInfo projectInfo2)
    {
      return !(projectInfo1 == projectInfo2);
    }

    /// <summary>
		/// Compares the argument against this object instance.
		/// </summary>
		/// <param name="obj">object to compare against</param>
		/// <returns>true if both are equal, false otherwise</returns>
    public override bool Equals([CanBeNull] object obj)
		{
			return Equals(obj as ProjectInfo);
		}
    #endregion
    #region get hash
    /// <summary>
    /// Returns hash code.
    /// </summary>
    /// <returns>hash code</returns>
    [return: Range(int.MinValue, int.MaxValue)]
    public override int GetHashCode()
    {
			// Fields are combined with XOR, so two equal strings in different fields cancel each
			// other out. ProjectType and ProjectLeaseTime are left out of the hash, just as they
			// are left out of Equals, which keeps equal objects on equal hash codes.
			int hashCode = -1;

			hashCode ^= ActivationDate.GetHashCode();
			hashCode ^= ChangedDate.GetHashCode();

			// A null reference field contributes nothing, so null and an unset value give the same
			// hash contribution.
			if (Description != null)
			{
				hashCode ^= Description.GetHashCode();
			}

			if (DeviceId != null)
			{
				hashCode ^= DeviceId.GetHashCode();
			}

			hashCode ^= IsPinned.GetHashCode();

			if (Name != null)
			{
				hashCode ^= Name.GetHashCode();
			}

			if (Path != null)
			{
				hashCode ^= Path.GetHashCode();
			}

			hashCode ^= ProjectId.GetHashCode();

			if (Version != null)
			{
				hashCode ^= Version.GetHashCode();
			}

			return hashCode;
		}
    #endregion

    #region to string
    /// <summary>
		/// Formats the project info to a string with name and version number.
    /// </summary>
		/// <returns>project info converted to string</returns>
    public override string ToString()
		{
			// A missing name or version gives an empty part, so a fully empty object formats as "
			// V".
			var name = Name != null ? Name : string.Empty;
			var version = Version != null ? Version.ToString() : string.Empty;

			return string.Format(CultureInfo.InvariantCulture, "{0} V{1}", name, version);
		}
    #endregion

    #region IEquatable
    /// <summary>
    /// Compares the argument against this project info instance.
    /// </summary>
    /// <param name="other">project info instance to compare against</param>
    /// <returns>true if both are equal, false otherwise</returns>
    public bool Equals([CanBeNull] ProjectInfo other)
		{
      // Inside Equals this comparison calls the overloaded == operator, which handles null through
      // ReferenceEquals before calling Equals again, so it does not recurse.
      if (other == null)
      {
        return false;
      }

      // These checks reject the case this side is null but the other is not. The reverse case,
      // this side set and the other null, is caught below, where the string or Version Equals call
      // receives null and returns false.
      if ((Name == null) && (other.Name != null))
      {
        return false;
      }

      if ((Path == null) && (other.Path != null))
      {
        return false;
      }

      if ((Version == null) && (other.Version != null))
      {
        return false;
      }

      if ((Description == null) && (other.Description != null))
      {
        return false;
      }

      if ((DeviceId == null) && (other.DeviceId != null))
      {
        return false;
      }

      // A null field on this side counts as matching, but only when the other side's field is also
      // null, as the checks above ensure.
      if (((Name == null) || Name.Equals(other.Name)) && ProjectId.Equals(other.ProjectId))
      {
				if ((Path == null) || Path.Equals(other.Path))
				{
					if ((Version == null) || Version.Equals(other.Version))
					{
						if ((Description == null) || Description.Equals(other.Description))
						{
							if ((DeviceId == null) || DeviceId.Equals(other.DeviceId))
							{
								// ProjectType and ProjectLeaseTime are not compared, so two infos
								// that differ only in these fields are equal.
								if (ActivationDate.Equals(other.ActivationDate) && ChangedDate.Equals(other.ChangedDate))
								{
									if (IsPinned.Equals(other.IsPinned))
									{
										return true;
									}
								}
							}
						}
					}
				}
      }

      return false;
		}
  #endregion
  #endregion
  }
}
