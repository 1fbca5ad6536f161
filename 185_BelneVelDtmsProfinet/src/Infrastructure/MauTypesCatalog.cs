using System.Collections.Generic;
using System.Text;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    /// <summary>
    /// Catalog of all different mau types and the description what they mean.
    /// It is partially taken from IEC61158.
    /// </summary>
    internal static class MauTypesCatalog
    {
        /// <summary>
        /// Keyed by MAU type number. Types not listed here have no entry.
        /// </summary>
        internal static Dictionary<ushort, MauTypeDescription> MauTypes { get; }

        static MauTypesCatalog()
        {
            MauTypes = new Dictionary<ushort, MauTypeDescription>
            {
                // See Page 2, table 72, Type 16 of IEC61158-6-10 3.0 (since sp.1) 2019-11-05
                {16, new MauTypeDescription(100, "twisted pair", "TX", true)},

                // See Page 5, table 72, Type 18
                {18, new MauTypeDescription(100, "multimode fiber optics", "FX", true)},

                // See Page 4 , table 75, Type 22
                {22, new MauTypeDescription(1000, "twisted pair", "X", true)},

                // See Page 5, table 75, Type 24
                {24, new MauTypeDescription(1000, "gradient fiber optics 1310 nm", "LX", true)},

                // See Page 5, table 75, Type 26
                {26, new MauTypeDescription(1000, "gradient fiber optics 850 nm", "SX", true)},

                // See Page 5, table 75, Type 30
                {30, new MauTypeDescription(1000, "twisted double pair", "T", true)},

                // See Page 6, table 77, Type 31
                {31, new MauTypeDescription(10000, "multimode fiber optics", "FX", true)},


                // Not from IEC61158. Look like a custom type..?
                {46, new MauTypeDescription(100, "monomode fiber optics", "LX10", false)},

                // See Page 3, table 75, Type 54
                {54, new MauTypeDescription(100, "passive fiber optics", null, true)}
            };
        }

        /// <summary>
        /// Formats speed, an optional abbreviation and " FD" for full duplex. Type 16 gives "100
        /// MBit/s TX FD" and type 54 gives "100 MBit/s FD". An unknown type gives an empty string.
        /// </summary>
        public static string MauTypeToString(ushort mauType)
        {
            if (!MauTypes.ContainsKey(mauType)) return string.Empty;

            var mauTypeDescription = MauTypes[mauType];

            // Speed is a string, so this overload seeds the builder's content rather than its
            // capacity.
            var description = new StringBuilder(mauTypeDescription.Speed);
            if (mauTypeDescription.Abbreviation != null)
            {
                description.Append(' ');
                description.Append(mauTypeDescription.Abbreviation);
            }

            if (mauTypeDescription.FullDuplex) description.Append(" FD");

            return description.ToString();
        }
    }
}
