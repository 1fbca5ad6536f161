/*
 * Driver version with a name and priority, comparable to other versions.
 */
namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IProfinetDriverVersion
{
    string Name
    {
        get;
    }

    int Priority
    {
        get;
    }

    int CompareTo(IProfinetDriverVersion other);
}
