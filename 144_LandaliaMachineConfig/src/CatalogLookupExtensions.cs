using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// Lookups in the lists the catalogs hold, and the content hash that names their files.
    /// </summary>
    internal static class CatalogLookupExtensions
    {
        public static IEnumerable<MachineVariant> GetAllVariants(this IEnumerable<Machine> machines) => machines.SelectMany(m => m.Variants);

        public static Motor GetMotor(this IEnumerable<Motor> motors, string motorId) => motors.FirstOrDefault(m => m.MotorId == motorId);

        public static Model.Supply GetSupply(this IEnumerable<Model.Supply> supplies, string supplyId) => supplies.FirstOrDefault(s => s.SupplyId == supplyId);

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// The SHA-1 of the rest of the stream as 40 lower-case hex digits.
        /// </summary>
        public static string GetSha1(this Stream stream)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                var builder = new StringBuilder(40);
                foreach (byte b in sha1.ComputeHash(stream))
                {
                    builder.Append(b.ToString("x2"));
                }

                return builder.ToString();
            }
        }
    }
}
