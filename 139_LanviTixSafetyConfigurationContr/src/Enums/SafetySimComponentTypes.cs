/*
 * Four kinds of safety component; SafetyCartesianSpace is another name for CartesianSpace's value.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    public enum SafetySimComponentTypes
    {
        CellSpace,

        Tool,

        CartesianSpace,

        ToolSphere,
        SafetyCartesianSpace = CartesianSpace
    }
}
