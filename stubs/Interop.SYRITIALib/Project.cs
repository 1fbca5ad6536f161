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

        void Save();

        /// <summary>Compiles the project (all of it when rebuild); false when the compilation reported errors.</summary>
        bool Compile(bool rebuild);

        object GetObjectByLogicalName(string logicalName, ref SyritiaObjectType objectType);
    }
}
