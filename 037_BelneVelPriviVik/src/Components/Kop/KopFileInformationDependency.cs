/*
 * Holds one display row for a dependency: its identifier, readable supported and unsupported
 * version lists, and an IsInformation flag set on placeholder rows.
 */
namespace BelneVel.PriviVik.Components.Kop
{
    using BelneVel.PriviVik.DataContracts;
    using System.Collections.Generic;

    public class KopFileInformationDependency
    {
        public KopFileInformationDependency()
        {
            SupportedVersions = new List<string>();
            NotSupportedVersions = new List<string>();
        }

        public string Identifier { get; set; }

        public bool IsInformation { get; set; }

        public List<string> NotSupportedVersions { get; set; }

        public List<string> SupportedVersions { get; set; }
    }
}
