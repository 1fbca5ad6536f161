// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface Project
    {
        string Name { get; }

        string FullName { get; }

        Pous Pous { get; }

        Libraries Libraries { get; }

        Hardware Hardware { get; }

        DataTypes DataTypes { get; }

        bool Close(SyritiaConfirmRule confirmRule);

        object GetObjectByLogicalName(string logicalName, ref SyritiaObjectType objectType);
    }
}
