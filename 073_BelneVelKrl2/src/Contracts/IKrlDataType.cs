/*
 * Data type node contract. It provides a name and assignability checks against expressions,
 * logical expressions, constants and other types. It also answers category questions (enum, array,
 * numeric, struc, unknown) and supplies a default value.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlDataType : IKrlNode
    {
        string GetName();

        bool IsAssignableFrom(IKrlExpression expression);

        bool IsAssignableFrom(IKrlLogicalExpression logicalExpression);

        bool IsAssignableFrom(IKrlConstant constant);

        bool IsAssignableFrom(IKrlDataType dataType);

        bool IsEnum();

        bool IsArray();

        bool IsNumeric();

        bool IsStruc();

        bool IsUnknown();

        /// <summary>
        /// The return type is object, so a value-type default comes back boxed.
        /// </summary>
        object GetDefaultValue();
    }
}
