/*
 * Search scopes 0 to 5; Current, ModuleAndSubScopes, GlobalAndModuleAndSubScopes and All reuse the
 * Local, Module and Ascending values.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum SearchScope
    {
        Local = 0,
        Module = 1,
        Global = 2,
        Ascending = 3,
        File = 4,
        Name = 5,
        Current = Local,
        ModuleAndSubScopes = Module,
        GlobalAndModuleAndSubScopes = Ascending,
        All = Ascending
    }
}
