// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface ISyritiaVariableObserver
    {
        void AfterChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable);

        void AfterDelete(SyritiaObjectType ObjectType, Variable Variable);

        void AfterInsert(SyritiaObjectType ObjectType, ref Variable Variable);

        void BeforeChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable, ref bool Cancel);

        void BeforeDelete(SyritiaObjectType ObjectType, Variable Variable, ref bool Cancel);

        void BeforeInsert(SyritiaObjectType ObjectType, ref Variable Variable, ref bool Cancel);

        void OnErrorCodeChanged(SyritiaObjectType ObjectType, ref Variable Variable);
    }
}
