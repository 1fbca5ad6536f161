using System;
using System.Globalization;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts;
using BelneVel.Contracts.Discovery;

namespace BelneVel.Contracts.Discovery
{
    /// <summary>
    /// Helper for filtering by device attributes.
    /// Can be used as parameter set for queries or with 'match' methods.
    /// </summary>
    [DataContract( Namespace = "BelneVel.Contracts" )]
    public class DeviceFilter : IEquatable<DeviceFilter>
    {
        /// <summary>
        /// Shared instance whose fields are all empty strings or null, so Match returns true for
        /// every device. Its properties are settable, and a change to it affects every caller that
        /// uses All.
        /// </summary>
        public static readonly DeviceFilter All = new DeviceFilter();
        /// <summary>
        /// Filter for Badge Id or Serialnumber
        /// </summary>
        /// <param name="deviceId">Badge ID or Serialnumber</param>
        /// <param name="cellId">Alias</param>
        /// <param name="currentProjectId">Project Id</param>
        /// <param name="currentProjectVersion">Project Version</param>
        public DeviceFilter([CanBeNull, CanBeEmpty] string deviceId,
                            [CanBeNull, CanBeEmpty] string cellId,
                            [CanBeNull, CanBeEmpty] string currentProjectId,
                            [CanBeNull] Version currentProjectVersion)
        {
            Id = deviceId;
            CellId = cellId;
            CurrentProjectId = currentProjectId;
            CurrentProjectVersion = currentProjectVersion;
        }
        /// <summary>
        /// Filter by Cell Id (Alias)
        /// </summary>
        /// <param name="cellId">Alias</param>
        /// <exception cref="ArgumentNullException"><paramref name="cellId" /> ist <see langword="null" />.</exception>
        /// <exception cref="ArgumentException"><paramref name="cellId" /> ist ungültig.</exception>
        public DeviceFilter(string cellId)
        {
            if (cellId == null)
                throw new ArgumentNullException(nameof(cellId));
            // Whitespace-only aliases are rejected because Match treats only null or empty as a
            // wildcard. A filter of "  " would match almost nothing.
            if (cellId.Trim().Length == 0)
                throw new ArgumentException("Not a valid cell id!", nameof(cellId));
            CellId = cellId;
        }
        /// <summary>
        /// Filter by particular device
        /// </summary>
        /// <param name="device"></param>
        /// <exception cref="ArgumentNullException"><paramref name="device" /> ist <see langword="null" />.</exception>
        public DeviceFilter(DeviceInfoService.DeviceInfo device)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));
            Id = device.Id;
        }
        /// <summary>
        /// Filter for all devices that work currently with the given project
        /// </summary>
        /// <param name="project">Project to filter after</param>
        public DeviceFilter(ProjectInfo project)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));
            // The Guid is stored in its default "D" string form. Match then compares it ignoring
            // case with device.CurrentProjectId.
            CurrentProjectId = project.ProjectId.ToString();
            CurrentProjectVersion = project.Version;
        }
        /// <summary>
        /// empty filter, is supposed to match everything
        /// </summary>
        private DeviceFilter()
        {
            // Empty strings rather than nulls. Equals treats null and empty as different, so this
            // filter is not equal to one built with null arguments.
            Id = String.Empty;
            CellId = String.Empty;
            CurrentProjectId = String.Empty;
            CurrentProjectVersion = null;
        }

        /// <summary>
        /// Cell Id (Alias)
        /// </summary>
        [DataMember]
        public string CellId { get; set; }
        /// <summary>
        /// Current project id
        /// </summary>
        [DataMember]
        public string CurrentProjectId { get; set; }
        /// <summary>
        /// current project version
        /// </summary>
        [DataMember]
        public Version CurrentProjectVersion { get; set; }
        /// <summary>
        /// Badge Id or Serialnumber
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <inheritdoc />
        public override bool Equals( [CanBeNull] object obj)
        {
            var filter = obj as DeviceFilter;
            // The type test uses "as", so a derived filter can compare equal to a base filter with
            // the same fields.
            return filter != null && Equals(filter);
        }

        /// <inheritdoc />
        [return: Range(Int32.MinValue, Int32.MaxValue)]
        public override int GetHashCode()
        {
            // XOR of the field hashes. Swapping values between fields (Id "a", CellId "b" against
            // Id "b", CellId "a") gives the same hash. That is allowed because Equals still
            // separates the two.
            var hash = 0;
            if (Id != null)
                hash ^= Id.GetHashCode();
            if (CellId != null)
                hash ^= CellId.GetHashCode();
            if (CurrentProjectId != null)
                hash ^= CurrentProjectId.GetHashCode();
            if (CurrentProjectVersion != null)
                hash ^= CurrentProjectVersion.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Check if filter shows given device info
        /// </summary>
        /// <param name="device">device to match with</param>
        /// <returns>it matches</returns>
        public bool Match(DeviceInfoService.DeviceInfo device)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));
            // An empty or null CellId means "any cell". Otherwise the comparison is ordinal and
            // case-insensitive, so "CellA" matches "cella".
            if (! string.IsNullOrEmpty( CellId ) && String.Compare(CellId, device.CellId, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            // Same rule for Id: a null or empty filter value is a wildcard. A set value must match
            // exactly, ignoring case.
            if (!string.IsNullOrEmpty( Id ) && String.Compare(Id, device.Id, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            if (!string.IsNullOrEmpty( CurrentProjectId ) &&
                String.Compare(CurrentProjectId, device.CurrentProjectId, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            // The version is compared with the Version operator, so a null device version never
            // matches a non-null filter version.
            if (CurrentProjectVersion != null && CurrentProjectVersion != device.CurrentProjectVersion)
                return false;
            return true;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // The version is not checked here, so a filter with only a version set prints as ALL
            // even though Match would still test the version.
            if (string.IsNullOrEmpty( Id ) && string.IsNullOrEmpty( CellId ) && string.IsNullOrEmpty( CurrentProjectId ))
                return "DeviceFilter ALL";
            return string.Format(CultureInfo.InvariantCulture, "DeviceFilter {{ ID:{0}, Cell:{1}, Poj:{2}, Ver:{3} }}", Id,
                                 CellId, CurrentProjectId, CurrentProjectVersion);
        }

        /// <inheritdoc />
        public bool Equals([CanBeNull] DeviceFilter other)
        {
            if (other == null)
                return false;
            // Equals is strict about null: a null field equals only another null field, and an
            // empty string does not equal null. Ordinal, case-sensitive string equality is used,
            // unlike the case-insensitive Match.
            if (Id == null && other.Id != null)
                return false;
            if (CellId == null && other.CellId != null)
                return false;
            if (CurrentProjectId == null && other.CurrentProjectId != null)
                return false;
            if (CurrentProjectVersion == null && other.CurrentProjectVersion != null)
                return false;
            return
                (Id == null || Id.Equals( other.Id ))
                && (CellId == null || CellId.Equals(other.CellId))
                && (CurrentProjectId == null || CurrentProjectId.Equals( other.CurrentProjectId ))
                && (CurrentProjectVersion == null || CurrentProjectVersion.Equals( other.CurrentProjectVersion ));
        }
    }
}
