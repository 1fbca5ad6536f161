/*
 * Immutable holder of a PNIO major and minor version plus an activation flag, all set once by the
 * constructor.
 */
namespace BelneVel.Dtms.Profinet.Configuration.PNIOVersion
{
    public class PnioVersionConfig : IPnioVersionConfig
    {
        public PnioVersionConfig(bool active, int major, int minor)
        {
            Active = active;
            Major = major;
            Minor = minor;
        }

        public bool Active { get; }

        public int Major { get; }

        public int Minor { get; }
    }
}
