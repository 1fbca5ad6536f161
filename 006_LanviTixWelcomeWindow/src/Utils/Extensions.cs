/*
 * Two extension helpers: GetHash turns a string into the lowercase hex form of its SHA-256 digest,
 * and ToLicenseInfo converts licensor license records into ExtendedLicenseInfo items through
 * LicencesData.
 */
using LanviTix.WelcomeWindow.Data;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TelveVo.Licensor;

namespace LanviTix.WelcomeWindow.Utils
{
    public static class Extensions
    {
        public static string GetHash(this string s)
        {
            // Null and empty input is returned unchanged, so callers get null or an empty string
            // back rather than a hash.
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                byte[] hash = sha256.ComputeHash(bytes);
                StringBuilder sb = new StringBuilder();
                // Each of the 32 digest bytes becomes two hex digits, so the result is always 64
                // characters long.
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        public static IEnumerable<ExtendedLicenseInfo> ToLicenseInfo(this IEnumerable<ILicenseInfo> licenseInfos)
        {
            // A null sequence gives an empty result; otherwise the list is filled eagerly, one
            // converted item per input.
            if (licenseInfos == null)
            {
                return Enumerable.Empty<ExtendedLicenseInfo>();
            }

            var licenses = new List<ExtendedLicenseInfo>();

            foreach (var license in licenseInfos)
            {
                licenses.Add(LicencesData.FromILicenseInfo(license));
            }

            return licenses;
        }
    }
}
