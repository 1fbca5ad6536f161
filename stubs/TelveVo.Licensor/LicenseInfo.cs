// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System;

namespace TelveVo.Licensor
{
    public class LicenseInfo : ILicenseInfo
    {
        public string CommuterCodeIssuingServer { get; set; }
        public string Expiration { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public TimeSpan? ExpirationTimeLeft { get; set; }
        public string FeatureName { get; set; }
        public string FeatureVersion { get; set; }
        public bool HasRenewalPeriod { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsCommuterCode { get; set; }
        public bool IsNetworkLicense { get; set; }
        public bool IsRenewable { get; set; }
        public int LicenseCount { get; set; }
        public string LicenseHash { get; set; }
        public DateTime? MaintenanceEndDate { get; set; }
        public int MaximumCheckOutTimeDays { get; set; }
        public string ProductKey { get; set; }
        public string ProductKeyExpiration { get; set; }
        public DateTime? ProductKeyExpirationDate { get; set; }
        public string ProductKeyLicenseType { get; set; }
        public string ProductName { get; set; }
        public int RenewalPeriodDays { get; set; }
        public DateTime? StartDate { get; set; }
        public LicenseType Type { get; set; }
    }
}
