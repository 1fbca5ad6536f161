/*
 * Read-only fast-startup settings: delay, hello mode, interval and retries.
 */
namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IFastStartupParameters
{
    uint Delay
    {
        get;
    }

    int HelloMode
    {
        get;
    }

    int Interval
    {
        get;
    }

    int Retries
    {
        get;
    }
}
