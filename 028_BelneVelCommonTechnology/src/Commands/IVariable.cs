/*
 * A variable with a name, a type name, a value, code text and a global flag.
 */
namespace BelneVel.Common.Technology.Commands
{
    public interface IVariable
    {
        string Code { get; }

        bool IsGlobal { get; }

        string Name { get; }

        string TypeName { get; }

        string Value { get; }
    }
}
