/*
 * Builds a snapshot of licensing for serialization: whether a network server is used, every known
 * license, and the product key saved by the launcher. It also records per-feature license lists
 * and info for the main product and for each add-on. Create obtains one licensor from the
 * container, queries it for each feature in the application license configuration, and disposes it
 * when done. Every lookup helper catches its own exceptions and returns an empty or null value, so
 * one failing feature does not stop the rest. A failure outside those helpers makes Create return
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.WelcomeWindow.Utils;
using Newtonsoft.Json;
using TelveVo.Create3D;
using TelveVo.Licensor;

namespace LanviTix.WelcomeWindow.Data
{
    internal class LicencesData
    {
        public bool IsNetworkServerUsed { get; set; }
        public IEnumerable<ExtendedLicenseInfo> AllLicences { get; set; }
        public string ProductKeyFromLauncherConfig { get; set; }
        /// <summary>
        /// Create fills these in the order the configuration lists its features, with one entry per
        /// feature even when no license is found.
        /// </summary>
        public List<FeatureLicenceInfo> MainProductFeatures { get; set; }
        public List<FeatureLicenceInfo> AddOnProductFeatures { get; set; }

        /// <summary>
        /// Empty lists let Create add entries directly, and a product with no features serializes
        /// as [] rather than null.
        /// </summary>
        public LicencesData()
        {
            MainProductFeatures = new List<FeatureLicenceInfo>();
            AddOnProductFeatures = new List<FeatureLicenceInfo>();
        }

        public string ToJson()
        {
            // Uses Newtonsoft's default settings, without the reference-loop setting that
            // DataContainer applies.
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Copies each property of the license into the extended type, so the JSON also carries
        /// TypeString, the enum name of Type, as text next to the numeric value. Any exception
        /// during the copy yields null instead of a partial object.
        /// </summary>
        public static ExtendedLicenseInfo FromILicenseInfo(ILicenseInfo licenseInfo)
        {
            try
            {
                return new ExtendedLicenseInfo()
                {
                    Expiration = licenseInfo.Expiration,
                    ExpirationDate = licenseInfo.ExpirationDate,
                    ExpirationTimeLeft = licenseInfo.ExpirationTimeLeft,
                    FeatureName = licenseInfo.FeatureName,
                    FeatureVersion = licenseInfo.FeatureVersion,
                    HasRenewalPeriod = licenseInfo.HasRenewalPeriod,
                    IsAvailable = licenseInfo.IsAvailable,
                    IsCommuterCode = licenseInfo.IsCommuterCode,
                    IsNetworkLicense = licenseInfo.IsNetworkLicense,
                    IsRenewable = licenseInfo.IsRenewable,
                    LicenseCount = licenseInfo.LicenseCount,
                    LicenseHash = licenseInfo.LicenseHash,
                    MaintenanceEndDate = licenseInfo.MaintenanceEndDate,
                    MaximumCheckOutTimeDays = licenseInfo.MaximumCheckOutTimeDays,
                    ProductKey = licenseInfo.ProductKey,
                    ProductKeyExpiration = licenseInfo.ProductKeyExpiration,
                    ProductKeyExpirationDate = licenseInfo.ProductKeyExpirationDate,
                    ProductKeyLicenseType = licenseInfo.ProductKeyLicenseType,
                    ProductName = licenseInfo.ProductName,
                    RenewalPeriodDays = licenseInfo.RenewalPeriodDays,
                    StartDate = licenseInfo.StartDate,
                    Type = licenseInfo.Type,
                    TypeString = licenseInfo.Type.ToString(),
                    CommuterCodeIssuingServer = licenseInfo.CommuterCodeIssuingServer
                };
            }
            catch (Exception)
            {
                // donothing...
            }
            return null;
        }

        public static LicencesData Create()
        {
            try
            {
                var result = new LicencesData();
                // This value is read first, but it is kept only if everything after it also
                // succeeds, because any later exception discards the whole result.
                result.ProductKeyFromLauncherConfig = LicensingHelper.ProductKeySavedInLauncher;
                // The licensor is disposed at the end of this block, so all queries on it happen
                // inside the block.
                using (var licensor = IoC.Get<ILicensor>())
                {
                    result.IsNetworkServerUsed = IsNetworkServerUsedInternal(licensor);
                    // Licenses are listed from LicenseLocations.All, while the feature info below
                    // is read from LicenseLocations.Client only.
                    result.AllLicences = GetAllLicenses(licensor, LicenseLocations.All);

                    // Check main product
                    foreach (var mainProduct in LicensingHelper.ApplicationLicenseConfiguration.MainProduct.Features)
                    {
                        // Each configured main-product feature gets an entry keyed by name and
                        // version. Its license list falls back to empty, and its info to null, if
                        // the store throws.
                        var featureLicenceInfo = new FeatureLicenceInfo()
                        {
                            FeatureName = mainProduct.Name,
                            FeatureVersion = mainProduct.Version,
                            FeatureLicences = GetLicensesForFeature(licensor, LicenseLocations.All, mainProduct),
                            FeatureInfo = GetInfoForFeature(licensor, LicenseLocations.Client, mainProduct)
                        };
                        result.MainProductFeatures.Add(featureLicenceInfo);
                    }

                    // Check add on products
                    foreach (var addOn in LicensingHelper.ApplicationLicenseConfiguration.AddOnProducts)
                    {
                        // Add-on features are flattened into one list, so AddOnProductFeatures
                        // does not record which add-on a feature came from, and two add-ons
                        // listing the same feature give two entries.
                        foreach (var addOnProduct in addOn.Features)
                        {
                            var featureLicenceInfo = new FeatureLicenceInfo()
                            {
                                FeatureName = addOnProduct.Name,
                                FeatureVersion = addOnProduct.Version,
                                FeatureLicences = GetLicensesForFeature(licensor, LicenseLocations.All, addOnProduct),
                                FeatureInfo = GetInfoForFeature(licensor, LicenseLocations.Client, addOnProduct)
                            };
                            result.AddOnProductFeatures.Add(featureLicenceInfo);
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                // do nothing...
            }
            return null;
        }

        private static IEnumerable<ExtendedLicenseInfo> GetLicensesForFeature(ILicensor licensor, LicenseLocations licenseLocations, ProductFeature feature)
        {
            try
            {
                // Passes the feature name and version through unchanged. An exception here gives
                // an empty sequence for this feature only.
                return licensor.LicenseStore.GetLicensesForFeature(licenseLocations, feature.Name, feature.Version).ToLicenseInfo();
            }
            catch (Exception)
            {
                // do nothing...
            }
            return Enumerable.Empty<ExtendedLicenseInfo>();
        }

        private static IFeatureInfo GetInfoForFeature(ILicensor licensor, LicenseLocations licenseLocations, ProductFeature feature)
        {
            try
            {
                return licensor.LicenseStore.GetInfoForFeature(licenseLocations, feature.Name, feature.Version);
            }
            catch (Exception)
            {
                // do nothing...
            }
            return null;
        }

        private static IEnumerable<ExtendedLicenseInfo> GetAllLicenses(ILicensor licensor, LicenseLocations location)
        {
            try
            {
                return licensor.LicenseStore.GetAllLicenses(location).ToLicenseInfo();
            }
            catch (Exception)
            {
                // do nothing...
            }
            return Enumerable.Empty<ExtendedLicenseInfo>();
        }

        private static bool IsNetworkServerUsedInternal(ILicensor licensor)
        {
            try
            {
                // A store that throws is reported as not using a network server.
                return licensor.LicenseStore.IsNetworkServerUsed;
            }
            catch (Exception)
            {
                // do nothing...
            }
            return false;
        }

        /// <summary>
        /// Pairs a configured feature's name and version with the licenses and the info found for
        /// it.
        /// </summary>
        internal class FeatureLicenceInfo
        {
            public string FeatureName { get; set; }
            public string FeatureVersion { get; set; }
            public IEnumerable<ExtendedLicenseInfo> FeatureLicences { get; set; }
            public IFeatureInfo FeatureInfo { get; set; }
        }
    }

    /// <summary>
    /// Adds the Type name as a string, and FromILicenseInfo fills every inherited property plus
    /// this one.
    /// </summary>
    public class ExtendedLicenseInfo : LicenseInfo
    {
        public string TypeString { get; set; }
    }
}
