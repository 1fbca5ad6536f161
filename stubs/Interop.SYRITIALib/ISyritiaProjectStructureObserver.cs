// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface ISyritiaProjectStructureObserver
    {
        void AfterChange(SyritiaObjectType ObjectType, object NewObject);

        void AfterDelete(SyritiaObjectType ObjectType, object OldObject);

        void AfterInsert(SyritiaObjectType ObjectType, object Object);

        void BeforeChange(SyritiaObjectType ObjectType, object OldObject, object NewObject, ref bool Cancel);

        void BeforeDelete(SyritiaObjectType ObjectType, object Object, ref bool Cancel);

        void BeforeInsert(SyritiaObjectType ObjectType, object Object, ref bool Cancel);
    }
}
