/*
 * Holds nine independent sequences of doubles for Denavit–Hartenberg data; nothing here checks
 * that they have equal lengths, and a default instance leaves every sequence null.
 */
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    /// <summary>
    /// Parameters required to compute <see cref="Krc.FdatExtension.KR_PWPDHn" />
    /// </summary>
    public struct DenavitHartenbergParameters
    {
        public IEnumerable<double> A { get; set; }

        public IEnumerable<double> Alpha { get; set; }

        public IEnumerable<double> D { get; set; }

        public IEnumerable<double> Eldh { get; set; }

        public IEnumerable<double> Pdh1Ro { get; set; }

        public IEnumerable<double> Pwpdhn { get; set; }

        public IEnumerable<double> Rdh1Ro { get; set; }

        public IEnumerable<double> Rwpdhn { get; set; }

        public IEnumerable<double> Theta { get; set; }
    }
}
