/*
 * Classifies a module file; Unknown is 0 and thus the default.
 */
namespace BelneVel.Krl2.Parsing
{
    internal enum ModuleFileType
    {
        Unknown = 0,
        Submit = 1,
        Program = 2,
        Data = 3
    }
}
