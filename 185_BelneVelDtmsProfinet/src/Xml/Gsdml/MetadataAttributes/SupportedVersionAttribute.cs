using System;
using JetBrains.Annotations;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes
{
  /// <summary>
  ///   Metadata indicating the version of GSDML since when it has been supported.
  /// </summary>
  /// <seealso cref="System.Attribute" />
  [AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field,
    AllowMultiple = false)]
  public class SupportedVersionAttribute : Attribute
  {
    #region Constructors

    /// <summary>
    ///   Initializes an instance of the <see cref="SupportedVersionAttribute" /> class.
    /// </summary>
    /// <param name="gsdml">The GSDML version since when it has been supported.</param>
    public SupportedVersionAttribute(GSDML gsdml)
    {
      // Since is stored as given; the attribute can be read back from types, enums, properties and
      // fields.
      Since = gsdml;
    }

    #endregion

    #region Properties

    [PublicAPI]
    public GSDML Since { get; }

    #endregion
  }
}
