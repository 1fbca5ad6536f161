/*
 * Plain data holder for a machine's product details, such as article number, counts, payload,
 * range, weight and vendor. The nullable numbers allow any value to be absent.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    using System.Collections.Generic;

    public class MachineProductInformation
    {
        public string ArticleNumber { get; set; }

        public int? AxesCount { get; set; }

        public string DisplayName { get; set; }

        public int? DrivesCount { get; set; }

        public IList<string> Environments { get; set; }

        public double? Payload { get; set; }

        public double? Range { get; set; }

        public string Vendor { get; set; }

        public double? Weight { get; set; }

        public string Path { get; set; }
    }
}
