/*
 * Holds one MAU type's data rate, medium, abbreviation and duplex flag.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    internal class MauTypeDescription
    {
        public MauTypeDescription(int megaBits, string medium, string abbreviation, bool fullDuplex)
        {
            MegaBits = megaBits;
            Medium = medium;
            FullDuplex = fullDuplex;
            Abbreviation = abbreviation;
        }

        public string Abbreviation { get; private set; }

        public bool FullDuplex { get; private set; }

        public string Medium { get; private set; }

        public int MegaBits { get; }

        /// <summary>
        /// Uses integer division: 10000 gives "10 GBit/s", 1000 gives "1 GBit/s", 100 gives "100
        /// MBit/s".
        /// </summary>
        public string Speed => MegaBits < 1000 ? MegaBits + " MBit/s" : MegaBits / 1000 + " GBit/s";
    }
}
