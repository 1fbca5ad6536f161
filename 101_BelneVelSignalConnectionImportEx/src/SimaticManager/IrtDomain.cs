/*
 * Holds an IRT domain's subnet name, domain name and group as strings, plus an integer send clock
 * factor and bandwidth level that default to 0.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    public class IrtDomain
    {
        public string SUBNET_NAME { get; set; }
        public string IRT_DOMAIN_NAME { get; set; }
        public int SENDCLOCKFACTOR { get; set; }
        public int BANDWIDTHLEVEL { get; set; }
        public string GROUP { get; set; }
    }
}
