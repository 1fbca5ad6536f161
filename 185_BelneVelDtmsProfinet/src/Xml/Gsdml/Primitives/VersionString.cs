using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives
{
  /// <summary>
  /// Version written as "V&lt;major&gt;.&lt;minor&gt;", for example "V2.32", with equality and
  /// ordering by Major and then Minor.
  /// </summary>
  public class VersionString : IEquatable<VersionString>, IComparable<VersionString>, IComparable
  {
    #region Nested Types

    /// <summary>
    /// Backs the relational operators; it orders differently from CompareTo by comparing Minor as
    /// text.
    /// </summary>
    [SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes", Justification = "Is instantiated through Comparer<VersionString>.Default.")]
    private sealed class MajorMinorRelationalComparer : Comparer<VersionString>
    {
      public override int Compare(VersionString x, VersionString y)
      {
        if (ReferenceEquals(x, y)) return 0;

        // A null ranks below any instance, and two nulls are equal.
        if (ReferenceEquals(y, null)) return 1;

        if (ReferenceEquals(x, null)) return -1;

        int result = x.Major.CompareTo(y.Major);
        // Minor is compared as ordinal text, so minor 4 ranks above minor 32 here, because '4'
        // sorts after '3', while CompareTo ranks 32 higher.
        return result != 0
          ? result
          : string.Compare(x.Minor.ToInvariantString(), y.Minor.ToInvariantString(), StringComparison.Ordinal);
      }
    }

    #endregion

    #region Fields

    private const char Delimiter = '.';

    /// <summary>
    ///   Symbol representing a version.
    /// </summary>
    private const char VersionSymbol = 'V';

    /// <summary>
    ///   Regular expression for matching a version string notation, based on <see cref="VersionSymbol" />
    ///   and <see cref="Delimiter" />.
    /// </summary>
    private static readonly Regex VersionStringPattern = new Regex(
      $"{VersionSymbol}" + @"\d+\.\d+",
      RegexOptions.Compiled);

    #endregion

    #region Constructors

    public VersionString(int major, int minor)
    {
      Major = major;
      Minor = minor;
    }

    #endregion

    #region Methods

    /// <summary>Implements the == operator.</summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   The result of the operator.
    /// </returns>
    public static bool operator ==(VersionString left, VersionString right)
    {
      // Uses the static object.Equals, which handles null on either side before calling the
      // override.
      return Equals(left, right);
    }

    /// <summary>Implements the &gt; operator.</summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   The result of the operator.
    /// </returns>
    public static bool operator >(VersionString left, VersionString right)
    {
      // The relational operators use MajorMinorComparer rather than CompareTo and can disagree
      // with it on minors of differing digit count.
      return MajorMinorComparer.Compare(left, right) > 0;
    }

    /// <summary>Implements the &gt;= operator.</summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   The result of the operator.
    /// </returns>
    public static bool operator >=(VersionString left, VersionString right)
    {
      return MajorMinorComparer.Compare(left, right) >= 0;
    }

    /// <summary>Implements the != operator.</summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   The result of the operator.
    /// </returns>
    public static bool operator !=(VersionString left, VersionString right)
    {
      return !Equals(left, right);
    }

    /// <summary>Implements the &lt; operator.</summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   The result of the operator.
    /// </returns>
    public static bool operator <(VersionString left, VersionString right)
    {
      return MajorMinorComparer.Compare(left, right) < 0;
    }

    /// <summary>Implements the &lt;= operator.</summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   The result of the operator.
    /// </returns>
    public static bool operator <=(VersionString left, VersionString right)
    {
      return MajorMinorComparer.Compare(left, right) <= 0;
    }

    public static VersionString Parse(string value)
    {
      if (string.IsNullOrEmpty(value)) throw new ArgumentException(nameof(value));

      // The pattern is unanchored, so text around a "V<d>.<d>" part still passes; the Split below
      // can then fail or read the wrong parts.
      if (!VersionStringPattern.IsMatch(value)) throw new XmlSchemaValidationException(nameof(value));

      // "V2.32" is trimmed to "2.32" and split into [2, 32].
      int[] version = Array.ConvertAll(value.TrimStart(VersionSymbol).Split(Delimiter), int.Parse);
      return new VersionString(version[0], version[1]);
    }

    /// <summary>Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.</summary>
    /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise,
    ///   <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // An exact type test, so a derived instance never equals a VersionString.
      if (obj.GetType() != typeof( VersionString ) )
        return false;
      return Equals((VersionString) obj);
    }

public override int GetHashCode()
    {
      unchecked
      {
        // Multiplying by 397 keeps (1,2) and (2,1) from hashing alike; overflow wraps inside the
        // unchecked block.
        return (Major * 397) ^ Minor;
      }
    }

    /// <summary>Returns a <see cref="T:System.String" /> that represents this instance.</summary>
    /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0}{1}{2}{3}",
        VersionSymbol,
        Major,
        Delimiter,
        Minor);
    }

    public int CompareTo(object obj)
    {
      // A null ranks below any instance, as the IComparable convention requires.
      if (ReferenceEquals(null, obj)) return 1;
      if (ReferenceEquals(this, obj)) return 0;
      if( ! (obj is VersionString version) )
        throw new ArgumentException("Object must be of type VersionString");
      return CompareTo(version);
    }

    public int CompareTo(VersionString other)
    {
      if (ReferenceEquals(this, other)) return 0;

      if (ReferenceEquals(other, null)) return 1;

      int result = Major.CompareTo(other.Major);
      if (result != 0) return result;

      // Numeric comparison, so V2.4 ranks below V2.32 here.
      return Minor.CompareTo(other.Minor);
    }

    public bool Equals(VersionString other)
    {
      if (ReferenceEquals(other, null)) return false;

      if (ReferenceEquals(this, other)) return true;

      return Major == other.Major && Minor == other.Minor;
    }

    #endregion

    #region Properties

    /// <summary>Gets the major version.</summary>
    /// <value>The major version.</value>
    public int Major { get; }

    /// <summary>Gets the minor version.</summary>
    /// <value>The minor version.</value>
    public int Minor { get; }

    private static Comparer<VersionString> MajorMinorComparer { get; } = new MajorMinorRelationalComparer();

    #endregion
  }
}
