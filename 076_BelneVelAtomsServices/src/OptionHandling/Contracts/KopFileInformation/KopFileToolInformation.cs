/*
 * Plain data holder naming a tool, its version text and a date, all settable after construction.
 */
using System;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation
{
    public class KopFileToolInformation
    {
        public KopFileToolInformation()
        {
        }

        public KopFileToolInformation(KopFileTool tool, string version, DateTime date)
        {
            this.Tool = tool;
            this.Version = version;
            this.Date = date;
        }

        public DateTime Date { get; set; }
        public KopFileTool Tool { get; set; }
        public string Version { get; set; }
    }
}
