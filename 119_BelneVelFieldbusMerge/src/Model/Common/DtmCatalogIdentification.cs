using System;
using Syritia.Fdt.Container;

namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    /// Class representing dtm catalog identification.
    /// </summary>
    public class DtmCatalogIdentification : IEquatable<DtmCatalogIdentification>
    {
        /// <summary>
        /// The vendor only feeds IsLandaliaVendor and plays no part in equality or hashing.
        /// </summary>
        private readonly string vendor;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmCatalogIdentification"/> class.
        /// </summary>
        /// <param name="dtmProxy">The Dtm proxy.</param>
        public DtmCatalogIdentification(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmProxy));
            }

            ProgId = dtmProxy.ProgId;
            OriginalName = dtmProxy.OriginalName;
            Date = dtmProxy.Date;
            // Blank DTMs get an empty version, so two blank DTMs with the same OriginalName are
            // equal whatever their proxies report as version.
            Version = dtmProxy.DtmType == DtmType.Blank ? string.Empty : dtmProxy.Version;
            vendor = dtmProxy.Vendor;
        }

        /// <summary>
        /// Gets the creation date of the DTM.
        /// </summary>
        public string Date { get; }

        /// <summary>
        /// Gets a value indicating whether the vendor of this <see cref="DtmCatalogIdentification"/>
        /// starts with the own vendor prefix.
        /// </summary>
        public bool IsLandaliaVendor => vendor != null && vendor.StartsWith("LANDALIA");

        /// <summary>
        /// Gets the original name for this DTM.
        /// </summary>
        /// <remarks>
        /// The original name is the combination of name and version.
        /// And can be used to uniquely identify the DTM in the used component repository.
        /// </remarks>
        public string OriginalName { get; }

        /// <summary>
        /// Gets the unique ProgID which uniquely identifies the DTM in the used FDT system.
        /// </summary>
        public string ProgId { get; }

        /// <summary>
        /// Gets the version of the DTM.
        /// </summary>
        public string Version { get; }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left instance.</param>
        /// <param name="right">The right instance.</param>
        /// <returns>True when left equals right  otherwise false.</returns>
        public static bool operator ==(DtmCatalogIdentification left, DtmCatalogIdentification right)
        {
            // The static object.Equals returns true for two nulls and false for exactly one null,
            // then calls the virtual Equals(object).
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left instance.</param>
        /// <param name="right">The right instance.</param>
        /// <returns>True when left equals right  otherwise false.</returns>
        public static bool operator !=(DtmCatalogIdentification left, DtmCatalogIdentification right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type must match, so an instance of a derived class never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DtmCatalogIdentification)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // A null field hashes as 0. The result is (hash(OriginalName) * 397) ^
                // hash(Version), and unchecked lets the multiplication wrap on overflow.
                return ((OriginalName?.GetHashCode() ?? 0) * 397) ^ (Version?.GetHashCode() ?? 0);
            }
        }

        /// <summary>
        /// Indicates whether this instance is equal to another one.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <returns>True if equal otherwise false.</returns>
        public bool Equals(DtmCatalogIdentification other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only OriginalName and Version count, compared ordinally. ProgId, Date and vendor are
            // ignored.
            return string.Equals(OriginalName, other.OriginalName) && string.Equals(Version, other.Version);
        }

        /// <summary>
        /// Indicates whether this instance is equal to another one without compare the version.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <returns>True if equal otherwise false.</returns>
        public bool EqualsWithoutVersion(DtmCatalogIdentification other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only OriginalName is compared, so "A" at version 1 and "A" at version 2 match here.
            return string.Equals(OriginalName, other.OriginalName);
        }
    }
}
