/*
 * Root object of a parsed Simatic Manager project: one station, an optional IRT domain, and lists
 * of subnets, IO subsystems, racks and DP subsystems. The constructor creates the four lists empty
 * so callers can add to them at once. Station and IrtDomain stay null until assigned.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    class SimaticManagerProject
    {
        public string FILEVERSION { get; set; }

        public Station Station { get; set; }

        public List<Subnet> Subnets {get; set;}

        public List<IoSubsystem> IoSubsystems { get; set; }

        public List<Rack> Racks { get; set; }

        public List<DpSubsystem> DpSubsystems { get; set; }

        public IrtDomain IrtDomain { get; set; }

        public SimaticManagerProject()
        {
            Subnets = new List<Subnet>();
            IoSubsystems = new List<IoSubsystem>();
            Racks = new List<Rack>();
            DpSubsystems = new List<DpSubsystem>();
        }
    }
}
