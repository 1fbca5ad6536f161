// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    /// <summary>The IDE application object; the soft-PLC service of the framework, which nothing offers here.</summary>
    public interface Application
    {
        Project ActiveProject { get; }

        bool IsProjectOpen();

        bool OpenProject(string projectName, SyritiaConfirmRule confirmRule);

        void Quit(SyritiaConfirmRule confirmRule);

        int AdviseProjectObserver(ISyritiaProjectObserver observer);

        int AdviseProjectStructureObserver(ISyritiaProjectStructureObserver observer, ref object[] objectTypes);

        int AdviseVariableObserver(ISyritiaVariableObserver observer, int changeBits, ref object[] objectTypes);

        void UnadviseProjectObserver(int cookie);

        void UnadviseProjectStructureObserver(int cookie);

        void UnadviseVariableObserver(int cookie);
    }
}
