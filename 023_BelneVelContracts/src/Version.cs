using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using BelneVel.CoreUtil.Attributes;
using Contracts = BelneVel.Contracts;
using Sys = System;

namespace BelneVel.Contracts
{
  /// <summary>
  /// Two-, three-, or four-part version number.
  /// </summary>
  [Serializable]
  [DataContract(Namespace = "BelneVel.Contracts")]
  public class Version : IEquatable<Version>
  {
    /// <summary>
    /// IgnorePatternWhitespace lets the pattern span lines, so literal spaces in it do not match;
    /// \s* is the only whitespace matched. Minor is required, so a string needs at least "m.n" to
    /// match. Example: "v1.2.3 beta" gives Major 1, Minor 2, Build 3 and appendix "beta".
    /// </summary>
    static readonly Regex versionRegex = new Regex(@"^(?<Prefix>[vV]+)? (?<Major>\d+) (\.(?<Minor>\d+)) 
                                                  (\.(?<Build>\d+))? (\.(?<Revision>\d+))? 
                                         			  (\s*)(?<Appendix>.+)?$",
                                         RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    #region properties
    /// <summary>
    /// Gets or sets the <see cref="Build"/> component of the version number.
    /// </summary>
    /// <value>
    /// <see cref="Build"/>
    /// </value>
    /// <remarks>
    /// Build
    /// gets                   sets
    /// -1 if undefined        -1..int.MaxValue
    /// 0..int.MaxValue        -1 to undefine
    /// </remarks>
    [DataMember(Order = 1)]
    [XmlAttribute]
    public int Build
    {
      [return: Range(-1, int.MaxValue)]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Major"/> component of the version number.
    /// </summary>
    /// <value>
    /// <see cref="Major"/>
    /// </value>
    /// <remarks>
    /// Major
    /// gets                   sets
    /// 0..int.MaxValue        0..int.MaxValue
    /// </remarks>
    [DataMember(Order = 2)]
    [XmlAttribute]
    public int Major
    {
      [return: CanBeZero]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Minor"/> component of the version number.
    /// </summary>
    /// <value>
    /// <see cref="Minor"/>
    /// </value>
    /// <remarks>
    /// Minor
    /// gets                   sets
    /// 0..int.MaxValue        0..int.MaxValue
    /// </remarks>
    [DataMember(Order = 3)]
    [XmlAttribute]
    public int Minor
    {
      [return: CanBeZero]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }

    /// <summary>
    /// Gets or sets the <see cref="Revision"/> component of the version number.
    /// </summary>
    /// <value>
    /// <see cref="Revision"/>
    /// </value>
    /// <remarks>
    /// Revision
    /// gets                   sets
    /// -1 if undefined        -1..int.MaxValue
    /// 0..int.MaxValue        -1 to undefine
    /// </remarks>
    [DataMember(Order = 4)]
    [XmlAttribute]
    public int Revision
    {
      [return: Range(-1, int.MaxValue)]
      get;
      [ExcludeFromAutomaticTest]
      set;
    }
    #endregion

    #region constructors
    /// <summary>
    /// Creates a default version number with Major.Minor.Build.Revision number "0.0.-1.-1",
    /// i.e. both optional elements are undefined.
    /// </summary>
    public Version()
    {
      // -1 marks Build and Revision as undefined. ToString and ToSystemVersion use it to decide
      // how many parts to emit.
      Build = -1;
      Revision = -1;
      Major = 0;
      Minor = 0;
    }

    /// <summary>
    /// Creates a copy of the given version.
    /// </summary>
    /// <param name="systemVersion">the version to copy</param>
    public Version(Sys.Version systemVersion)
      : this()
    {
      if (systemVersion == null)
      {
        throw new ArgumentNullException("systemVersion");
      }

      // A System.Version made with only two parts reports Build and Revision as -1, so the
      // undefined marker carries over unchanged.
      Build = systemVersion.Build;
      Revision = systemVersion.Revision;
      Major = systemVersion.Major;
      Minor = systemVersion.Minor;
    }

    /// <summary>
    /// Creates a copy of the given version.
    /// </summary>
    /// <param name="version">the version to copy</param>
    public Version(Contracts.Version version)
    {
      // There is no null check here, so a null argument throws NullReferenceException instead of
      // ArgumentNullException.
      Build = version.Build;
      Revision = version.Revision;
      Major = version.Major;
      Minor = version.Minor;
    }

    /// <summary>
    /// Converts the string representation of a version number to an equivalent <see cref="Version"/>.
    /// The string must consist of a major and minor component, optionally separated by '.' characters.
    /// If an empty string is provided as version, the version is initialized with 
    /// Major.Minor.Build.Revision number "0.0.-1.-1", i.e. both optional elements are undefined.
    /// </summary>
    /// <param name="version">A string that contains a version number to convert.</param>
    [SuppressMessage("XML Documentation", "*")] // refers to other Exception documentation
    public Version([CanBeEmpty] string version)
    {
      if (version == null)
      {
        throw new ArgumentNullException("version");
      }

      Build = -1;
      Revision = -1;

      // Null is rejected above, so this branch handles only the empty string.
      if (string.IsNullOrEmpty(version))
      {
        Major = 0;
        Minor = 0;
      }
      else
      {
        string[] split = version.Split('.');
        int cntSplit = split.Length;

        // Example: "1" and "1.2.3.4.5" both throw. "1.2" leaves Build and Revision at -1.
        if ((cntSplit < 2) || (cntSplit > 4))
        {
          throw new ArgumentOutOfRangeException("version");
        }

        // int.Parse throws FormatException on a non-numeric part. A negative part such as "1.-2"
        // is accepted even though the four-argument constructor rejects negative values.
        Major = int.Parse(split[0], CultureInfo.InvariantCulture);
        Minor = int.Parse(split[1], CultureInfo.InvariantCulture);

        if (cntSplit > 2)
        {
          Build = int.Parse(split[2], CultureInfo.InvariantCulture);

          if (cntSplit == 4)
          {
            Revision = int.Parse(split[3], CultureInfo.InvariantCulture);
          }
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Version"/> class using the specified parameters.
    /// </summary>
    /// <param name="major">The major number.</param>
    /// <param name="minor">The minor number.</param>
    /// <param name="build">The build number or -1, if undefined.</param>
    /// <param name="revision">The revision number or -1, if undefined.</param>
    [UseAsMockUp]
    [SuppressMessage("XML Documentation", "*")] // refers to other Exception documentation
    public Version([CanBeZero] int major, [CanBeZero]int minor, [Range(-1, int.MaxValue)]int build, [Range(-1, int.MaxValue)]int revision)
    {
      if (major < 0)
      {
        throw new ArgumentOutOfRangeException("major", major, "Must be >=0");
      }

      if (minor < 0)
      {
        throw new ArgumentOutOfRangeException("minor", minor, "Must be >=0");
      }

      if (build < -1)
      {
        throw new ArgumentOutOfRangeException("build", build, "Must be >=-1");
      }

      if (revision < -1)
      {
        throw new ArgumentOutOfRangeException("revision", revision, "Must be >=-1");
      }

      Major = major;
      Minor = minor;
      Build = build;
      Revision = revision;
    }
    #endregion

    #region public methods
    #region eq/neq
    /// <summary>
    /// Returns a value indicating whether two instances of <see cref="Version"/> are equal.
    /// </summary>
    /// <param name="version1">version 1</param>
    /// <param name="version2">version 2</param>
    /// <returns>true if <paramref name="version1" /> and <paramref name="version2" /> are equal; otherwise, false.</returns>
    public static bool operator == ([CanBeNull] Version version1, [CanBeNull] Version version2)
    {
      // ReferenceEquals avoids calling this operator recursively when checking for null.
      if (ReferenceEquals(version1, version2))
      {
        // also equal if references are equal or (null, null)
        return true;
      }

      if (ReferenceEquals(version1, null) || ReferenceEquals(version2, null))
      {
        return false;
      }

      return version1.Equals(version2);
    }

    /// <summary>
    /// Returns a value indicating whether two instances of <see cref="Version"/> are not equal.
    /// </summary>
    /// <param name="version1">version1</param>
    /// <param name="version2">version2</param>
    /// <returns>true if v1 and v2 are different; otherwise, false.</returns>
    public static bool operator != ([CanBeNull] Version version1, [CanBeNull] Version version2)
    {
      return !(version1 == version2);
    }
    #endregion

    /// <summary>
    /// Converts the string representation of a version number to an equivalent <see cref="Version"/> and an appendix string.
    /// All string parts before and after the major, minor, build and revision part are the appendix.
    /// A string of the form prefix m.n appendix, where m and n are integers and prefix and appendix are arbitrary strings, is valid.
    /// The prefix can consist of one or more "v", e.g. "vvv" for typical version material.  
    /// If an empty string is provided as version string, the version is initialized with 
    /// Major.Minor.Build.Revision number "0.0.-1.-1", i.e. both optional elements are undefined.
    /// </summary>
    /// <param name="versionString">A string that contains the version number to convert.</param>
    /// <param name="appendix">the appendix string of unknown size and content</param>
    /// <returns>The version</returns>
    public static Version ExtendedParse([CanBeEmpty][ValidString("1.0.0.0")] string versionString, [CanBeNull][CanBeEmpty]out string appendix)
    {
      return ExtendedParse(versionString, null, out appendix);
    }

    /// <summary>
    /// Converts the string representation of a version number to an equivalent <see cref="Version"/> and an appendix string.
    /// All string parts before and after the major, minor, build and revision part are the appendix.
    /// A string of the form prefix m.n appendix, where m and n are integers and prefix and appendix are arbitrary strings, is valid.
    /// The prefix can consist of one or more "v", e.g. "vvv" for typical version material.  
    /// If an empty string is provided as version string, the version is initialized with 
    /// Major.Minor.Build.Revision number "0.0.-1.-1", i.e. both optional elements are undefined.
    /// If a non-empty string is provided as revision string, the revision is initialized with that value.
    /// </summary>
    /// <param name="versionString">A string that contains the version number to convert.</param>
    /// <param name="revision">A string that contains the revision</param>
    /// <param name="appendix">the appendix string of unknown size and content</param>
    /// <returns>The version</returns>
    public static Version ExtendedParse([CanBeEmpty][ValidString("1.0.0.0")] string versionString, [CanBeNull][CanBeEmpty]string revision, [CanBeNull]out string appendix)
    {
      if (versionString == null)
      {
        throw new ArgumentNullException("versionString");
      }

      var version = new Version();
      appendix = null;
      // If the string does not match, no exception is thrown: the result is the default 0.0 with
      // Build and Revision -1, and the appendix is null.
      Match match = versionRegex.Match(versionString);

      if (match.Success)
      {
        if (match.Groups["Major"].Success)
        {
          // The Major and Minor groups always succeed when the match succeeds. int.Parse here uses
          // the current culture, and a digit run too long for int throws OverflowException.
          version.Major = int.Parse(match.Groups["Major"].Value);
        }

        if (match.Groups["Minor"].Success)
        {
          version.Minor = int.Parse(match.Groups["Minor"].Value);
        }

        if (match.Groups["Build"].Success)
        {
          version.Build = int.Parse(match.Groups["Build"].Value);
        }

        if (match.Groups["Revision"].Success)
        {
          version.Revision = int.Parse(match.Groups["Revision"].Value);
        }
        else
        {
          // take int from revision as parameter optionally
          int nRevision;
          // The revision argument is used only when the string itself has no fourth part, and a
          // non-numeric value is silently ignored.
          if (!string.IsNullOrEmpty(revision) && int.TryParse(revision, out nRevision))
          {
            version.Revision = nRevision;
          }
        }

        if (match.Groups["Appendix"].Success)
        {
          appendix = match.Groups["Appendix"].Value;
        }
      }

      return version;
    }

    /// <summary>
    /// Convert a version number to an equivalent <see cref="Version"/>.
    /// The string must consist of a major and minor component, optionally separated by '.' characters.
    /// Version number "0.0" returned, if given version is empty.
    /// </summary>
    /// <param name="version">A version number to convert.</param>
    /// <returns>The version</returns>
    public static Version Parse([CanBeEmpty][ValidString("1.0.0.0")] string version)
    {
      return new Version(version);
    }

    public static implicit operator System.Version([CanBeNull] Version version) => version == null ? null : ToSystemVersion(version);

    /// <summary>
    /// Returns a <see cref="System.Version"/> that is equal to the given <paramref name="version"/>.
    /// </summary>
    /// <param name="version">the version</param>
    /// <returns>new system version</returns>
    public static System.Version ToSystemVersion(Version version)
    {
      if (version == null)
      {
        throw new ArgumentNullException("version");
      }

      // If Build is undefined, Revision is ignored even when it is set, because System.Version
      // cannot take a revision without a build.
      if (version.Build < 0)
      {
        return new System.Version(version.Major, version.Minor);
      }
      else
      {
        if (version.Revision < 0)
        {
          return new System.Version(version.Major, version.Minor, version.Build);
        }
        else
        {
          return new System.Version(version.Major, version.Minor, version.Build, version.Revision);
        }
      }
    }
    #region eq/neq
    /// <summary>
    /// Compares the argument against this version instance.
    /// </summary>
    /// <param name="obj">object to compare against</param>
    /// <returns>true if both are equal, false otherwise</returns>
    public override bool Equals([CanBeNull] object obj)
    {
      var cast = obj as Version;

      return cast != null && Equals(cast);
    }
    #endregion

    #region get hash
    /// <summary>
    /// Returns a hash code of this <see cref="Version"/>
    /// </summary>
    /// <returns>hash code</returns>
    [return: Range(int.MinValue, int.MaxValue)]
    public override int GetHashCode()
    {
      return 0
             | ((Major & 0xF) << (7 * 4))
             | ((Minor & 0xFF) << (5 * 4))
             | ((Build & 0xFF) << (3 * 4))
             | (Revision & 0xFFF);
    }
    #endregion
    #region to string

    /// <summary>
    /// Formats the object to a string with major, minor, build(, and revision) number.
    /// </summary>
    /// <returns>this version converted to string</returns>
    public override string ToString()
    {
      // The count of parts emitted follows the -1 markers: "1.2" when Build is -1, "1.2.3" when
      // Revision is -1, otherwise all four.
      if (Build == -1)
      {
        return ToString(2);
      }

      if (Revision == -1)
      {
        return ToString(3);
      }

      return ToString(4);
    }

    /// <summary>
    /// Formats the object to a string with major, minor, build(, and revision) number.
    /// </summary>
    /// <param name="fieldCount">field count</param>
    /// <returns>this version converted to string</returns>
    [Throws(typeof(ArgumentException))]
    [return: CanBeEmpty]
    public string ToString([Range(0, 4)]int fieldCount)
    {
      switch (fieldCount)
      {
        case 0:
          return string.Empty;

        case 1:
          return Major.ToString(CultureInfo.InvariantCulture);

        case 2:
          // These parts use ToString without a culture, unlike case 1, which uses the invariant
          // culture.
          return Major.ToString() + "." + Minor.ToString();

        default:
          // A negative fieldCount or one above 4 also reaches this branch and throws an
          // ArgumentException, either here or in the checks below.
          if (Build == -1)
          {
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
              "Argument must be between {0} and {1}.", "0", "2"), "fieldCount");
          }
          else
          {
            if (fieldCount == 3)
            {
              return Major + "." + Minor + "." + Build;
            }

            if (Revision == -1)
            {
              throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                "Argument must be between {0} and {1}.", "0", "3"), "fieldCount");
            }

            if (fieldCount != 4)
            {
              throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                "Argument must be between {0} and {1}.", "0", "4"), "fieldCount");
            }

            return Major + "." + Minor + "." + Build + "." + Revision;
          }
      }
    }
    #endregion

    /// <summary>
    /// Returns a <see cref="System.Version"/> that is equal to this <see cref="Version"/>.
    /// </summary>
    /// <returns>a new system version</returns>
    public System.Version ToSystemVersion()
    {
      return ToSystemVersion(this);
    }

    /// <summary>
    /// Returns the <see cref="System.Version"/> of this version with every undefined field set to 0, so that
    /// "1.2" and "1.2.0.0" compare equal.
    /// </summary>
    /// <returns>a new system version</returns>
    public System.Version NormalizeVersion()
    {
      System.Version version = ToSystemVersion(this);
      return new System.Version(version.Major, Math.Max(version.Minor, 0), Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
    }

    #region IEquatable
    /// <summary>
    /// Compares the argument against this version instance.
    /// </summary>
    /// <param name="other">version instance to compare against</param>
    /// <returns>true if both are equal, false otherwise</returns>
    public bool Equals([CanBeNull] Version other)
    {
      if (other == null)
      {
        return false;
      }

      // Undefined parts compare as -1, so 1.2 does not equal 1.2.0.
      return (Major == other.Major) && (Minor == other.Minor) && (Build == other.Build) && (Revision == other.Revision);
    }
    #endregion
    #endregion
  }
}
