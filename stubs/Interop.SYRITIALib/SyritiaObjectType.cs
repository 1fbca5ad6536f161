// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public enum SyritiaObjectType
    {
        SYRITIA_OBJ_TYPE_PU,
        SYRITIA_OBJ_TYPE_CFG,
        SYRITIA_OBJ_TYPE_RES,
        SYRITIA_OBJ_TYPE_TSK,
        SYRITIA_OBJ_TYPE_HW,
        SYRITIA_OBJ_TYPE_VG,
        syritiaOtVariables,
    }
}
