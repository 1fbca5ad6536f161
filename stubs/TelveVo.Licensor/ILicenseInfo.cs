// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System;

namespace TelveVo.Licensor
{
    public interface ILicenseInfo
    {
        string CommuterCodeIssuingServer { get; }
        string Expiration { get; }
        DateTime? ExpirationDate { get; }
        TimeSpan? ExpirationTimeLeft { get; }
        string FeatureName { get; }
        string FeatureVersion { get; }
        bool HasRenewalPeriod { get; }
        bool IsAvailable { get; }
        bool IsCommuterCode { get; }
        bool IsNetworkLicense { get; }
        bool IsRenewable { get; }
        int LicenseCount { get; }
        string LicenseHash { get; }
        DateTime? MaintenanceEndDate { get; }
        int MaximumCheckOutTimeDays { get; }
        string ProductKey { get; }
        string ProductKeyExpiration { get; }
        DateTime? ProductKeyExpirationDate { get; }
        string ProductKeyLicenseType { get; }
        string ProductName { get; }
        int RenewalPeriodDays { get; }
        DateTime? StartDate { get; }
        LicenseType Type { get; }
    }
}
