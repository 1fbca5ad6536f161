/*
 * Medium attachment unit types for ports, with explicit numeric values; each known member carries
 * its text form in a Description attribute.
 */
using System.ComponentModel;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum MauType
    {
        /// <summary>
        /// Zero is Unknown, so an unset MauType reads as Unknown.
        /// </summary>
        Unknown = 0x00,

        [Description("100BASETXFD")]
        Copper = 0x10,

        [Description("100BASEFXFD")]
        FiberOptics = 0x12,

        [Description("1000BASEXFD")]
        Cable1000BASEXFD = 0x16,

        [Description("1000BASELXFD")]
        Cable1000BASELXFD = 0x18,

        [Description("1000BASESXFD")]
        Cable1000BASESXFD = 0x1A,

        [Description("1000BASETFD")]
        Cable1000BASETFD = 0x1E,

        [Description("10GigBASEFX")]
        Cable10GigBASEFX = 0x1F,
        [Description("1000BASECXFD")]
        Cable1000BASECXFD = 0x1C,
        /// <summary>
        /// An alias rather than a new value: it shares 0x1E with Cable1000BASETFD, so Enum.ToString
        /// for 0x1E may return either name.
        /// </summary>
        [Description("1000BASETXFD")]
        Cable1000BASETXFD = Cable1000BASETFD,
        [Description("10GigBASEER")]
        Cable10GBASEER = 0x22,
        [Description("10GigBASELR")]
        Cable10GBASELR = 0x23
    }
}
